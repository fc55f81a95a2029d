/*
 * Runs one ring of a rotating ring puzzle, turning by mouse drag or, once selected, by keyboard,
 * and always coming to rest on a whole slice. Mouse down clears every ring's selection and records
 * the press point. Each drag step rotates by the shortest angle swept around the screen centre.
 * Mouse up snaps to the nearest slice and selects this ring. While selected, Update pulses its
 * colour, moves the selection one layer up or down a frame later, and slides one slice sideways.
 * Every snap or slide runs through AdjustToPosition, and its Adjusting flag blocks a new slide
 * until the current one ends.
 */
using System.Collections;
using UnityEngine;

public class Circle : MonoBehaviour
{
    /// <summary>
    /// Ring index; it sets the slice count and is compared with neighbours' values when the
    /// selection moves.
    /// </summary>
    public int LayerId;
    public int CorrectPosition;
    /// <summary>
    /// Number of slices the ring is turned by at Start.
    /// </summary>
    public int StartingRotation;
    public int rotation;
    public float TimeToAdjust = 0.2f;
    /// <summary>
    /// Marks the ring that takes keyboard input; mouse down clears it on every ring, and mouse up
    /// sets it here.
    /// </summary>
    public bool selected;

    private Circle[] _circles;
    private SpriteRenderer _renderer;
    private Vector2 pressPoint;
    /// <summary>
    /// Degrees per slice, set in Start.
    /// </summary>
    private float minAngle;
    /// <summary>
    /// The ring's z rotation in degrees, which the snapping rounds from.
    /// </summary>
    private float currentAngle;

    public bool Adjusting { get; private set; }

    void Start()
    {
        // Each layer doubles the slices: SlicesCount 4 and LayerId 1 give 8 slices of 45 degrees.
        int sliceCount = GetComponentInParent<CircleSettings>().SlicesCount;
        float totalSlices = sliceCount * Mathf.Pow(2.0f, LayerId);
        minAngle = 360.0f / totalSlices;
        selected = false;
        // currentAngle is still 0 here, so this turns the ring by StartingRotation slices.
        currentAngle = AddAngleModifier(currentAngle, StartingRotation);
        transform.localEulerAngles = new Vector3(0, 0, currentAngle);
        GlobalBehaviour<CursorHelper>.Instance.Reset();
    }

    public int State => rotation;

    public void OnMultilevelMouseDown()
    {
        pressPoint = IControl.mousePosition;
        // Clearing Adjusting makes a running AdjustToPosition leave its loop at its next step and
        // jump to its end angle, so the drag starts from a slice.
        Adjusting = false;
        foreach (var circle in Circles)
            circle.selected = false;

        if (IControl.MouseEnabled && !SingletonBehaviour<CircleSettings>.Instance.IsEnigmaFinished)
            Renderer.material.color = new Color(0.2f, 0.2f, 0.2f, 1);
    }

    private IEnumerator SelectCircle(int increment)
    {
        // Waiting one frame keeps the newly selected ring, if its Update runs later in this frame,
        // from reading the same key press and moving again.
        yield return false; //to wait for the layer to check input
        foreach (var circle in Circles)
        {
            // If no ring has the target LayerId, every ring ends up deselected.
            circle.selected = circle.LayerId == LayerId + increment;
        }
    }

    public void SlideBy(int direction)
    {
        if (!Adjusting)
            StartCoroutine(AdjustToPosition(direction));

    }

    void Update()
    {
        if (SingletonBehaviour<OverlappingLayer>.Instance.Disabled)
            return;

        if (IControl.KeyboardEnabled)
        {
            if (selected)
            {
                // amp runs from 0 to 0.2, so the pulse peaks at the hover grey.
                var amp = (Mathf.Sin(Time.time*10)+1)*0.1f;
                Renderer.material.color = new Color(amp, amp, amp, 1);
                if (!Adjusting)
                {
                    float moveUp = IControl.GetAxisRawDown("Vertical");
                    float moveSide = IControl.GetAxisRaw("Horizontal");

                    // Down stops at layer 1; up only while LayerId is below the number of rings
                    // under the parent.
                    if (moveUp < 0 && LayerId > 1)
                    {
                        StartCoroutine(SelectCircle(-1));
                    }

                    if (moveUp > 0 && LayerId < Circles.Length)
                    {
                        StartCoroutine(SelectCircle(1));
                    }

                    if (moveSide != 0)
                    {
                        // Left, a negative axis, adds a slice and right removes one; the Adjusting
                        // check above lets a held key start a new slide only when the last one
                        // ends.
                        SlideBy(moveSide < 0 ? 1 : -1);
                    }
                }
            }
            else
            {
                Renderer.material.color = Color.black;
            }
        }
    }

    public void OnMultilevelMouseDrag()
    {
        Vector2 position = new Vector2(Screen.width / 2, Screen.height / 2);

        // Both angles are measured around the screen centre, not the ring's own position.
        float oldAngle = Angle(position, pressPoint);
        float newAngle = Angle(position, IControl.mousePosition);
        // Shortest signed change: new 170 and old -170 give -20, not 340.
        float angleDiff = MinAngle(newAngle, oldAngle);
        
        currentAngle += angleDiff;

        // Keeps currentAngle within 0..360 for the slice rounding in AddAngleModifier.
        if (currentAngle < 0)
            currentAngle += 360f;
        else if (currentAngle > 360)
            currentAngle -= 360f;

        transform.localEulerAngles = new Vector3(0, 0, currentAngle);

        // Moving the press point each call makes every drag step add only the movement since the
        // last one.
        pressPoint = IControl.mousePosition;
    }

    public void OnMultilevelMouseUp()
    {
        // Modifier 0 only rounds the angle to the nearest slice.
        StartCoroutine(AdjustToPosition());
        selected = true;
        Renderer.material.color = Color.black;
    }

    private float AddAngleModifier(float start, float modifier)
    {
        // Reads the field currentAngle, not start. It rounds to the nearest slice, then adds modifier
        // slices. For example, minAngle 45 and currentAngle 100 give slice 2, since 10 < 22.5.
        // Modifier 1 then gives 135.
        var number = (int)(currentAngle / minAngle) + modifier;

        if (currentAngle % minAngle > minAngle * 0.5f)
            number++;
        
        return number * minAngle;
    }

    private void OnMouseOver() {
        // The held-button check keeps the hover colour from changing during a drag.
        if (IControl.MouseEnabled && !SingletonBehaviour<CircleSettings>.Instance.IsEnigmaFinished && !IControl.GetMouseButton(0)) {
            Renderer.material.color = new Color(0.2f, 0.2f, 0.2f, 1);
        }
    }

    private void OnMouseExit()
    {
        if (IControl.MouseEnabled && !SingletonBehaviour<CircleSettings>.Instance.IsEnigmaFinished && !IControl.GetMouseButton(0))
        {
            Renderer.material.color = Color.black;
        }
    }

    private IEnumerator AdjustToPosition(int modifier)
    {
        Adjusting = true;

        var startTime = Time.time;

        var startAngle = currentAngle;
        // endAngle can fall outside 0 to 360, for example -minAngle when sliding back from 0.
        var endAngle = AddAngleModifier(currentAngle, modifier);

        while (true)
        {
            var time = (Time.time - startTime) / TimeToAdjust;
            // With TimeToAdjust 0.2, after 0.1 s time is 0.5 and the ring is halfway; LerpAngle
            // takes the shorter way round.
            if (time < 1 && Adjusting)
            {
                var angle = Mathf.LerpAngle(startAngle, endAngle, time);
                currentAngle = angle;
                transform.localEulerAngles = new Vector3(0, 0, angle);
            }
            else
                break;
            yield return false;
        }

        // Whether the loop ran out of time or Adjusting was cleared, the ring lands exactly on
        // endAngle.
        currentAngle = endAngle;
        transform.localEulerAngles = new Vector3(0, 0, currentAngle);

        Adjusting = false;
    }

    private IEnumerator AdjustToPosition()
    {
        yield return StartCoroutine(AdjustToPosition(0));
    }

    private float Angle(Vector2 a, Vector2 b)
    {
        var difference = a - b;
        return Mathf.Atan2(difference.y, difference.x) * (180 / Mathf.PI);
    }

    private static float MinAngle(float a, float b)
    {
        var ac = Mathf.Abs(a - b);
        var bc = Mathf.Abs(a - b + 360f);
        var cc = Mathf.Abs(a - b - 360f);

        var angles = new[] {ac, bc, cc};
        var min = Mathf.Min(angles);

        if (min == ac)
            return a - b;

        if (min == bc)
            return a - b + 360f;

        return a - b - 360f;
    }

    /// <summary>
    /// Fetched once on first use; it holds every Circle under the parent, this one included.
    /// </summary>
    private Circle[] Circles => _circles ?? (_circles = transform.parent.GetComponentsInChildren<Circle>());

    private SpriteRenderer Renderer => _renderer ? _renderer : (_renderer = GetComponent<SpriteRenderer>());
}

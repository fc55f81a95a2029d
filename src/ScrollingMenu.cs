/*
 * Drives an animator's MenuIndex integer from horizontal input, kept within a configured range,
 * for a sliding menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollingMenu : MonoBehaviour
{
    private Animator animator;
    private int currentValue;

    public int InitialValue;
    public int MinValue;
    public int MaxValue;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        SetIndex(InitialValue);
    }

    // Update is called once per frame
    void Update()
    {
        if (EventSystem.current)
        {
            // Navigation events are turned off while the base layer is in a transition, so UI
            // selection cannot move during the animation.
            EventSystem.current.sendNavigationEvents = !animator.IsInTransition(0);
        }

        if (IControl.GetAxisRawDown("Horizontal") > 0)
        {
            IncreaseIndex();
        }
        else if (IControl.GetAxisRawDown("Horizontal") < 0)
        {
            DecreaseIndex();
        }
    }

    public void IncreaseIndex()
    {
        SetIndex(currentValue + 1);
    }

    public void DecreaseIndex()
    {
        SetIndex(currentValue - 1);
    }

    public void SetIndex(int indexValue)
    {
        // Clamping turns steps past either end into no-ops; with MaxValue 3, increasing from 3
        // stays at 3.
        currentValue = Mathf.Clamp(indexValue, MinValue, MaxValue);
        animator.SetInteger("MenuIndex", currentValue);
    }
}

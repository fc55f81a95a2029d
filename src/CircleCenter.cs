/*
 * Acts as the puzzle's centre button: a press asks the parent CircleSettings to check the solution
 * and resets the colour. Hovering greys it under the same conditions the rings use, so it stays
 * unchanged while a button is held or once the puzzle is finished.
 */
using UnityEngine;

public class CircleCenter : MonoBehaviour
{
    private SpriteRenderer _renderer;

    public void OnMultilevelMouseDown()
    {
        GetComponentInParent<CircleSettings>().CheckSolution();
        Renderer.material.color = Color.black;
    }

    private void OnMouseOver() {
        if (IControl.MouseEnabled && !SingletonBehaviour<CircleSettings>.Instance.IsEnigmaFinished  && !IControl.GetMouseButton(0)) {
            Renderer.material.color = new Color(0.2f, 0.2f, 0.2f, 1);
        }
    }

    private void OnMouseExit() {
        if (IControl.MouseEnabled && !SingletonBehaviour<CircleSettings>.Instance.IsEnigmaFinished && !IControl.GetMouseButton(0)) {
            Renderer.material.color = Color.black;
        }
    }

    private SpriteRenderer Renderer => _renderer ? _renderer : (_renderer = GetComponent<SpriteRenderer>());
}

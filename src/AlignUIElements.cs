/*
 * Places each active element at evenly spaced anchored positions whenever the component is
 * enabled.
 */
using UnityEngine;

public class AlignUIElements : MonoBehaviour {

    public Vector2 Offset;
    public Vector2 Distance;

    public RectTransform[] Elements;

    private void OnEnable()
    {
        int counter = 0;
        for (int i = 0; i < Elements.Length; i++)
        {
            if (Elements[i].gameObject.activeSelf)
            {
                // Inactive elements take no slot, so the third active element lands at Offset + 2
                // × Distance.
                Elements[i].anchoredPosition = Offset + Distance * counter;
                counter++;
            }
        }
    }


}

/*
 * Moves a selection index around a fixed array with wraparound and reports changes through events.
 * Each move raises onDeselect for the old element, then onSelect for the new one.
 */
using UnityEngine;

public class SelectableManager<T> where T : UnityEngine.Object {
    public delegate void OnClickHandler(T element, T[] list);
    public delegate void OnSelectHandler(T element);

    public event OnSelectHandler onSelect;
    public event OnSelectHandler onDeselect;
    public event OnClickHandler onClick;

    T[] list;
    int selected;

    public SelectableManager(T[] list) {
        selected = 0;
        this.list = list;
    }

    public void SelectFirst() {
        onSelect(list[selected]);
    }

    /// <summary>
    /// Only one action runs per call: a positive or negative movement wins over a click.
    /// </summary>
    public void Update(float movementInput, bool clickInput) {
        if (movementInput > 0) {
            Next();
        }
        else if(movementInput < 0) {
            Previous();
        }
        else if (clickInput) {
            Click();
        }
    }

    void Click() {
        onClick(list[selected], list);
    }

    void Next() {
        Debug.Log(selected);
        Debug.Log(list[selected]);
        UpdateDeselected();
        selected = Mod(selected + 1, list.Length);
        Debug.Log(selected);
        UpdateSelected();
    }
    void Previous() {
        Debug.Log(selected);
        UpdateDeselected();
        selected = Mod(selected - 1, list.Length);
        Debug.Log(selected);
        UpdateSelected();
    }

    /// <summary>
    /// Adds m back so negative remainders wrap: Mod(-1, 3) gives (-1 + 3) % 3 = 2, moving from the
    /// first element to the last.
    /// </summary>
    public static int Mod(int n, int m) {
        return ((n % m) + m) % m;
    }

    void UpdateDeselected() {
        onDeselect(list[selected]);
    }

    void UpdateSelected() {
        onSelect(list[selected]);
    }
}

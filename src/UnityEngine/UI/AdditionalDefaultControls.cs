/*
 * Builds a ready-made tooltip object from the standard UI resources. The root is a sliced Image
 * named "Tooltip" that carries the Tooltip component. Its child "Panel" is a sliced background,
 * and its grandchild "Text" fills the panel. The panel starts hidden; Tooltip shows and hides it,
 * and its own Canvas draws it at sorting order 3000.
 */
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public static class AdditionalDefaultControls
    {
        public static GameObject CreateTooltip(DefaultControls.Resources resources) 
        {
            GameObject go = DefaultControls.CreateImage(resources);
            Image gobImage = go.GetComponent<Image>();
            gobImage.sprite = resources.standard;
            gobImage.type = Image.Type.Sliced;
            go.name = "Tooltip";

            GameObject containerPanel = new GameObject("Panel");
            GameObject txtGO = new GameObject("Text");

            SetParentAndAlign(containerPanel, go);
            SetParentAndAlign(txtGO, containerPanel);

            Image containerBackground = containerPanel.AddComponent<Image>();
            containerBackground.sprite = resources.standard;
            containerBackground.type = Image.Type.Sliced;
            // With anchors and pivot at top centre, the anchored position of -100 puts the panel's
            // top edge 100 units below the tooltip's top, with a size of 100 by 30.
            containerBackground.rectTransform.anchorMax = new Vector2(0.5f, 1);
            containerBackground.rectTransform.anchorMin = new Vector2(0.5f, 1);
            containerBackground.rectTransform.anchoredPosition = new Vector2(0, -100);
            containerBackground.rectTransform.sizeDelta = new Vector2(100, 30);
            containerBackground.rectTransform.pivot = new Vector2(0.5f, 1f);

            Text txt = txtGO.AddComponent<Text>();
            txt.text = "Tooltip";
            // Anchors at 0 and 1 with zero offsets stretch the text over the whole panel.
            txt.rectTransform.anchorMax = Vector2.one;
            txt.rectTransform.anchorMin = Vector2.zero;
            txt.rectTransform.offsetMin = Vector2.zero;
            txt.rectTransform.offsetMax = Vector2.zero;
            txt.alignment = TextAnchor.MiddleCenter;
            txt.color = Color.black;

            Tooltip tooltip = go.AddComponent<Tooltip>();
            tooltip.m_TooltipTarget = containerPanel.GetComponent<RectTransform>();

            // Tooltip shows this panel on pointer enter, so it starts hidden.
            containerPanel.SetActive(false);

            var c = containerPanel.AddComponent<Canvas>();
            // Override sorting lets the panel draw above other canvases, whatever its place in the
            // hierarchy.
            c.overrideSorting = true;
            c.sortingOrder = 3000;

            return go;
        }

        static private void SetParentAndAlign(GameObject child, GameObject parent)
        {
            if (parent == null)
                return;

            // Passing false keeps the child's local layout rather than its world position.
            child.transform.SetParent(parent.transform, false);
            SetLayerRecursively(child, parent.layer);
        }

        /// <summary>
        /// Sets the layer on the object and on every child, depth first.
        /// </summary>
        static private void SetLayerRecursively(GameObject go, int layer)
        {
            go.layer = layer;
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
                SetLayerRecursively(t.GetChild(i).gameObject, layer);
        }
    }
}

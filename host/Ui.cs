/*
 * Static helpers that create and parent UI GameObjects from code. Every helper except Sprite
 * builds on Rect, which makes a RectTransform child placed by anchoredPosition and sized by
 * sizeDelta. The others then add an Image, Text, Button or Canvas on top. Button and Backdrop turn
 * raycasting on, while plain images and texts leave it off.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds UI objects as a scene file would hold them. Positions are relative to the parent's
    /// centre, in canvas pixels; texts and icons do not catch touches.
    /// </summary>
    public static class Ui
    {
        public static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        public static RectTransform Rect(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
        {
            RectTransform t = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            // Passing false keeps the local values, so the anchoredPosition and sizeDelta set next
            // stay relative to the parent.
            t.SetParent(parent, false);
            t.anchoredPosition = new Vector2(x, y);
            t.sizeDelta = new Vector2(w, h);
            return t;
        }

        public static GameObject Panel(string name, Transform parent, bool active = true, float x = 0, float y = 0, float w = 1242, float h = 2208)
        {
            GameObject go = Rect(name, parent, x, y, w, h).gameObject;
            go.SetActive(active);
            return go;
        }

        public static Image Image(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, bool raycast = false)
        {
            Image image = Rect(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
            // Each image gets a sprite named after its own object.
            image.sprite = Sprite(name);
            image.raycastTarget = raycast;
            return image;
        }

        /// <summary>
        /// A full-size image that catches the touches behind it.
        /// </summary>
        public static Image Backdrop(string name, Transform parent, bool active = true)
        {
            Image image = Image(name, parent, 0, 0, 1242, 2208, true);
            image.gameObject.SetActive(active);
            return image;
        }

        public static Text Text(string name, Transform parent, string text = "", float x = 0, float y = 0)
        {
            Text label = Rect(name, parent, x, y, 200, 60).gameObject.AddComponent<Text>();
            label.text = text;
            label.raycastTarget = false;
            return label;
        }

        public static Button Button(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0, float w = 200, float h = 100)
        {
            Image image = Image(name, parent, x, y, w, h, true);
            Button button = image.gameObject.AddComponent<Button>();
            // A null handler lets callers attach one later, from a component added after the
            // button exists.
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        public static RectTransform Canvas(string name, int sortingOrder)
        {
            // 621 and 1104 are half of 1242 and 2208.
            RectTransform t = Rect(name, null, 621, 1104, 1242, 2208);
            t.gameObject.AddComponent<Canvas>().sortingOrder = sortingOrder;
            // A match value of 1 weights height fully when the scaler matches a reference
            // resolution.
            t.gameObject.AddComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            t.gameObject.AddComponent<CanvasScalerResolver>();
            return t;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Plays the game as a player would: boots it, lets time pass and turns commands into touches.
    /// A button can be tapped when it is active, on screen and the topmost touchable graphic at its
    /// centre belongs to it.
    /// </summary>
    public static class Player
    {
        public static void Start()
        {
            EngineHost.Reset();
            EngineHost.SceneBuilder = Scenes.Build;
            EngineHost.Boot();
        }

        public static void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            switch (words[0])
            {
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "tap":
                    if (!Tap(words[1]))
                    {
                        Console.WriteLine("no button " + words[1]);
                    }
                    break;
                case "drag":
                    float[] n = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                    if (!Drag((int)n[0], (int)n[1], n[2], n[3]))
                    {
                        Console.WriteLine("no card " + words[1] + " " + words[2]);
                    }
                    break;
                case "key":
                    EngineHost.PressKey(KeyCode.Escape);
                    EngineHost.Frame();
                    break;
                case "show":
                    Console.Write(words.Length > 1 ? Show(words[1]) : Show());
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }

        public static void Wait(float seconds)
        {
            EngineHost.Run(seconds);
        }

        static List<Graphic> DrawOrder()
        {
            List<Graphic> order = new List<Graphic>();
            IEnumerable<Canvas> canvases = UnityEngine.Object.FindObjectsOfType<Canvas>()
                .Where(c => c.transform.parent == null || c.transform.parent.GetComponentInParent<Canvas>() == null)
                .OrderBy(c => c.sortingOrder);
            foreach (Canvas canvas in canvases)
            {
                Collect(canvas.transform, order);
            }
            return order;
        }

        static void Collect(Transform t, List<Graphic> order)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            Graphic g = t.GetComponent<Graphic>();
            if (g != null && g.enabled)
            {
                order.Add(g);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), order);
            }
        }

        static bool Contains(RectTransform r, Vector3 p)
        {
            Vector3 c = r.position;
            Vector3 s = r.lossyScale;
            float halfWidth = r.sizeDelta.x * Math.Abs(s.x) / 2;
            float halfHeight = r.sizeDelta.y * Math.Abs(s.y) / 2;
            return halfWidth > 0 && halfHeight > 0 && Math.Abs(p.x - c.x) <= halfWidth && Math.Abs(p.y - c.y) <= halfHeight;
        }

        /// <summary>
        /// The topmost touchable graphic at the point, or null when the point is off screen or
        /// over nothing.
        /// </summary>
        static Graphic Touched(Vector3 p, List<Graphic> order)
        {
            if (p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height)
            {
                return null;
            }
            for (int i = order.Count - 1; i >= 0; i--)
            {
                if (order[i].raycastTarget && Contains((RectTransform)order[i].transform, p))
                {
                    return order[i];
                }
            }
            return null;
        }

        static bool Tappable(Button button, List<Graphic> order)
        {
            if (!button.isActiveAndEnabled || !button.interactable)
            {
                return false;
            }
            Graphic touched = Touched(button.transform.position, order);
            return touched != null && touched.GetComponentInParent<Button>() == button;
        }

        public static List<Button> Buttons()
        {
            List<Graphic> order = DrawOrder();
            return order.Select(g => g.GetComponent<Button>()).Where(b => b != null && Tappable(b, order)).ToList();
        }

        public static bool Tap(string name)
        {
            Button button = Buttons().FirstOrDefault(b => b.name == name);
            if (button == null)
            {
                return false;
            }
            button.onClick.Invoke();
            return true;
        }

        /// <summary>
        /// Drags a card of a slot and drops it over the world point, from the screen point the
        /// camera shows it at less the drag offset that UnitCard adds back. Only a card whose image
        /// is the topmost touchable graphic at its centre can be dragged.
        /// </summary>
        public static bool Drag(int slot, int index, float x, float z)
        {
            List<UnitCard> cards = GameControllUIPanel.GetInstance.unitCardSlots[slot].haveCardStack;
            UnitCard card = index < cards.Count ? cards[index] : null;
            if (card == null || !card.isActiveAndEnabled || Touched(card.myTrf.position, DrawOrder()) != card.myImage)
            {
                return false;
            }
            Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
            PointerEventData data = new PointerEventData(null);
            data.position = new Vector2(screen.x, screen.y) - GameManager.GetInstance.dragUpPosition;
            card.OnBeginDrag(data);
            card.OnDrag(data);
            card.OnEndDrag(data);
            return true;
        }

        static string Units(DestroyableUnitsInfo side)
        {
            return side.DestroyableUnitList.Count + string.Concat(side.DestroyableUnitList.Select(u => " " + u.name + " " + Math.Ceiling(u.HP) + "/" + Math.Ceiling(u.FullHP) + " " + (int)Math.Round(u.transform.position.x) + "," + (int)Math.Round(u.transform.position.z)));
        }

        static string Hp(DestroyableUnit unit)
        {
            return unit == null ? "-" : Math.Ceiling(unit.HP) + "/" + Math.Ceiling(unit.FullHP);
        }

        static string Cards(UnitCardSlot slot)
        {
            string cards = string.Concat(slot.haveCardStack.Select(c => " " + (ColorEnum)c.unitSlotColorNumber + "-" + (SizeEnum)c.unitSizeLevel));
            return slot.haveCardStack.Count + cards + (string.IsNullOrEmpty(slot.OverCardText.text) ? "" : " " + slot.OverCardText.text);
        }

        public static string Show()
        {
            GameManager game = GameManager.GetInstance;
            ValueManager values = ValueManager.GetInstance;
            FiledObjectManager field = FiledObjectManager.GetInstance;
            StringBuilder s = new StringBuilder();
            s.AppendLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            if (game == null)
            {
                return s.ToString();
            }
            s.AppendLine("state: " + game.gameState);
            s.AppendLine("money: " + values.GetMoneyValue());
            s.AppendLine("gems: " + string.Join(" ", values.GemValues));
            s.AppendLine("cleared: " + values.lastClearStageNumberSaver.GetValue());
            StageSelectPanel stages = UnityEngine.Object.FindObjectOfType<StageSelectPanel>();
            if (stages != null)
            {
                s.AppendLine("selected: " + stages.stageText.text);
            }
            s.AppendLine("time: " + game.inGameInfos.nowTimeValue.ToString("F1", CultureInfo.InvariantCulture));
            s.AppendLine("stars: " + (game.inGameInfos.TotalTimeValue > 0 ? game.IntRateStarCount(3) : 0));
            s.AppendLine("nexus: " + Hp(field.PlayerDestroyableUnitsInfo.Nexus) + " " + Hp(field.EnemyDestroyableUnitsInfo.Nexus));
            s.AppendLine("units player: " + Units(field.PlayerDestroyableUnitsInfo));
            s.AppendLine("units enemy: " + Units(field.EnemyDestroyableUnitsInfo));
            UnitCardSlot[] slots = GameControllUIPanel.GetInstance.unitCardSlots;
            for (int i = 0; i < slots.Length; i++)
            {
                s.AppendLine("cards " + i + ": " + Cards(slots[i]));
            }
            List<string> panels = new List<string>();
            foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            {
                Panels(canvas.transform, panels);
            }
            s.AppendLine("panels: " + string.Join(" ", panels.Distinct()));
            s.AppendLine("buttons: " + string.Join(" ", Buttons().Select(b => b.name).Distinct()));
            return s.ToString();
        }

        static void Panels(Transform t, List<string> panels)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            if (t.name.EndsWith("Panel") || t.name.EndsWith("PopUp"))
            {
                panels.Add(t.name);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Panels(t.GetChild(i), panels);
            }
        }

        /// <summary>
        /// The named object's subtree, one line an object: on or off, its text and its fill.
        /// </summary>
        public static string Show(string name)
        {
            GameObject found = EngineHost.AllObjects().Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
            if (found == null)
            {
                return "no object " + name + Environment.NewLine;
            }
            StringBuilder s = new StringBuilder();
            Describe(found.transform, 0, s);
            return s.ToString();
        }

        static void Describe(Transform t, int depth, StringBuilder s)
        {
            s.Append(new string(' ', depth * 2)).Append(t.name).Append(t.gameObject.activeSelf ? " on" : " off");
            Text text = t.GetComponent<Text>();
            if (text != null)
            {
                s.Append(" text=\"").Append(text.text).Append('"');
            }
            Image image = t.GetComponent<Image>();
            if (image != null && image.fillAmount < 1f)
            {
                s.Append(" fill=").Append(image.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
            }
            if (image != null && image.sprite != null)
            {
                s.Append(" sprite=").Append(image.sprite.name);
            }
            s.AppendLine();
            for (int i = 0; i < t.childCount; i++)
            {
                Describe(t.GetChild(i), depth + 1, s);
            }
        }
    }
}

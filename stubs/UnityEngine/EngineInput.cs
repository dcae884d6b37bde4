// Stand-in for Unity's input module and the screen: the player's pointer, typing, choices, keys and a text view of the UI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        static readonly List<GameObject> s_Hovered = new List<GameObject>();

        static bool Eligible(Component c) { return c is not Behaviour b || (b.enabled && b.gameObject.activeInHierarchy); }

        static T[] Handlers<T>(GameObject go) where T : class
        {
            if (go == null) return new T[0];
            return go.GetComponents<Component>().Where(c => c is T && Eligible(c)).Cast<T>().ToArray();
        }

        // The first object from go up its parents that has an enabled handler, as ExecuteEvents.GetEventHandler.
        static GameObject HandlerObject<T>(GameObject go) where T : class
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Length > 0) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject go, Action<T> call) where T : class
        {
            foreach (var h in Handlers<T>(go))
            {
                try { call(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (var t = go.transform; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }

        // The pointer moves onto target, then presses and releases there, as Unity's input module delivers it.
        public static void Click(GameObject target)
        {
            // Unity raycasts from the pointer, but this stub uses the target directly, so an
            // object that is covered by another, or that has no raycast target, still gets the
            // events.
            if (target == null || !target.activeInHierarchy) return;
            var p = target.transform.position;
            // Only the positions and pointerPress are filled in here, while Unity's module also
            // sets the raycast results, clickCount and clickTime before calling the handlers.
            var data = new PointerEventData(EventSystem.current) { position = new Vector2(p.x, p.y), pressPosition = new Vector2(p.x, p.y) };
            Input.mousePosition = new Vector3(p.x, p.y);
            var chain = Chain(target);
            foreach (var go in s_Hovered.Where(g => g != null && !chain.Contains(g)).ToList())
                Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            var entered = chain.Where(g => !s_Hovered.Contains(g)).ToList();
            s_Hovered.Clear();
            s_Hovered.AddRange(chain);
            foreach (var go in entered) Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));

            var pressed = HandlerObject<IPointerDownHandler>(target);
            if (pressed != EventSystem.current.currentSelectedGameObject) EventSystem.current.SetSelectedGameObject(null, data);
            // No drag events are sent in this stub, while Unity's module also calls the
            // initialize-potential-drag handler on press when a drag handler exists.
            Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
            data.pointerPress = pressed ?? HandlerObject<IPointerClickHandler>(target);
            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            if (data.pointerPress != null && data.pointerPress == HandlerObject<IPointerClickHandler>(target))
                Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
        }

        // The user focuses the field, types text in place of its content and presses Enter. On a plain label (a date
        // picker's text) the text is what the picker would write there.
        public static void Type(GameObject target, string text)
        {
            var field = target != null ? target.GetComponent<InputField>() : null;
            if (field == null && target != null && target.GetComponent<Text>() is Text label && label.IsActive()) label.text = text;
            if (field == null || !field.IsActive() || !field.IsInteractable()) return;
            EventSystem.current.SetSelectedGameObject(target);
            field.ActivateInputField();
            // The whole text replaces the content in one assignment here, while real typing in
            // Unity changes the field one character at a time.
            field.text = text;
            field.DeactivateInputField();
        }

        // The user picks option index of a dropdown, turns a toggle on (index != 0) or off, or drags a slider to index.
        public static void Select(GameObject target, int index)
        {
            // The value is set directly, as Unity's property setters do, without opening a
            // dropdown's list or moving the pointer.
            if (target == null) return;
            var dropdown = target.GetComponent<Dropdown>();
            if (dropdown != null && dropdown.IsActive() && dropdown.IsInteractable()) dropdown.value = index;
            var toggle = target.GetComponent<Toggle>();
            if (toggle != null && toggle.IsActive() && toggle.IsInteractable()) toggle.isOn = index != 0;
            var slider = target.GetComponent<Slider>();
            if (slider != null && slider.IsActive() && slider.IsInteractable()) slider.value = index;
        }

        public static void PressKey(KeyCode key) { Input.PressForOneFrame(key); }

        // The active hierarchy as indented text: names, texts, control states.
        public static string Show(GameObject root = null)
        {
            var sb = new StringBuilder();
            foreach (var go in root != null ? new[] { root } : Roots().ToArray()) Show(go, 0, sb);
            return sb.ToString();
        }

        static void Show(GameObject go, int depth, StringBuilder sb)
        {
            if (go == null || !go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Behaviour b && !b.enabled) continue;
                string off = c is Selectable s && !s.interactable ? " disabled" : "";
                switch (c)
                {
                    case Text t: sb.Append(" \"").Append(Escape(t.text)).Append('"'); break;
                    case Button: sb.Append(" [Button").Append(off).Append(']'); break;
                    case Toggle t: sb.Append(" [Toggle ").Append(t.isOn ? "on" : "off").Append(off).Append(']'); break;
                    case Dropdown d:
                        string caption = d.captionText != null ? d.captionText.text : d.options.Count > 0 ? d.options[Math.Clamp(d.value, 0, d.options.Count - 1)].text : "";
                        sb.Append(" [Dropdown \"").Append(Escape(caption)).Append('"').Append(off).Append(']'); break;
                    case InputField f: sb.Append(" [InputField \"").Append(Escape(f.text)).Append('"').Append(off).Append(f.isFocused ? " focused" : "").Append(']'); break;
                    case Slider s2: sb.Append(" [Slider ").Append(s2.value.ToString(CultureInfo.InvariantCulture)).Append(off).Append(']'); break;
                    case XCharts.LineChart ch:
                        sb.Append(" [LineChart ").Append(string.Join(",", ch.xAxes[0].data));
                        foreach (var serie in ch.series.list)
                            sb.Append(" | ").Append(serie.name).Append(' ').Append(serie.lineType).Append(' ').Append(string.Join(",", serie.data.Select(d => d.data[1].ToString(CultureInfo.InvariantCulture))));
                        sb.Append(']'); break;
                    case Selectable: if (off != "") sb.Append(" [").Append(off.Trim()).Append(']'); break;
                }
            }
            sb.Append('\n');
            foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, sb);
        }

        static string Escape(string s) { return (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\""); }

        static partial void ResetUI() { s_Hovered.Clear(); DG.Tweening.DOTween.KillAll(); }
    }
}

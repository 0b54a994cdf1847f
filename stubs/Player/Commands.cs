// The Player's commands: they stand in for the screen and the touch of the device.
using System;
using System.Collections.Generic;
using System.Text;
using HedgehogTeam.EasyTouch;
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Commands
    {
        /// <summary>
        /// Runs one command line; the answer is printed. Returns the seconds to wait for "wait".
        /// </summary>
        public static float Run(string line)
        {
            string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return 0;
            }
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "show": Console.Write(Show()); break;
                    case "click": Click(arg); break;
                    case "type":
                        string[] typeArgs = arg.Split(' ', 2);
                        Type(typeArgs[0], typeArgs.Length > 1 ? typeArgs[1] : "");
                        break;
                    case "drag":
                        string[] dragArgs = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                        Drag(dragArgs[0], dragArgs[1]);
                        break;
                    case "touch": Touch(); break;
                    case "press": Press(arg, true); break;
                    case "release": Press(arg, false); break;
                    case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                    case "wait": return float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
                    case "pause": Pause(); break;
                    case "resume": Resume(); break;
                    case "quit": Engine.SendQuit(); break;
                    default: Console.WriteLine("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + e.Message);
            }
            return 0;
        }

        /// <summary>
        /// The open panels from the top down, each with its active texts, buttons, toggles and inputs.
        /// </summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (AbstractPanel panel in TMonoSingleton<UIMgr>.S.GetOpenPanels())
            {
                sb.AppendLine("== " + panel.name);
                ShowNode(panel.transform, panel.name, sb);
            }
            return sb.ToString();
        }

        private static void ShowNode(Transform node, string path, StringBuilder sb)
        {
            List<string> marks = new List<string>();
            Button button = node.GetComponent<Button>();
            if (button != null)
            {
                marks.Add(button.interactable ? "[button]" : "[button, not interactable]");
            }
            Toggle toggle = node.GetComponent<Toggle>();
            if (toggle != null)
            {
                marks.Add(toggle.isOn ? "[toggle on]" : "[toggle off]");
            }
            InputField input = node.GetComponent<InputField>();
            if (input != null)
            {
                marks.Add("[input \"" + input.text + "\"]");
            }
            Text text = node.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text) && input == null)
            {
                marks.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
            }
            if (marks.Count > 0)
            {
                sb.AppendLine("  " + path + " " + string.Join(" ", marks));
            }
            for (int i = 0; i < node.childCount; i++)
            {
                Transform child = node.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    ShowNode(child, path + "/" + child.name, sb);
                }
            }
        }

        /// <summary>
        /// The active object at PATH: object names joined by "/", from an open panel's root (the
        /// topmost panel of that name) or from a scene root object; "name[i]" is the i-th (from 0)
        /// of several children of that name.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            List<Transform> roots = new List<Transform>();
            foreach (AbstractPanel panel in TMonoSingleton<UIMgr>.S.GetOpenPanels())
            {
                roots.Add(panel.transform);
            }
            foreach (GameObject obj in Engine.GetRootObjects())
            {
                roots.Add(obj.transform);
            }
            foreach (Transform root in roots)
            {
                if (root.name != parts[0])
                {
                    continue;
                }
                Transform node = root;
                for (int i = 1; i < parts.Length && node != null; i++)
                {
                    node = FindChild(node, parts[i]);
                }
                if (node != null && node.gameObject.activeInHierarchy)
                {
                    return node.gameObject;
                }
            }
            throw new ArgumentException("no active object at " + path);
        }

        private static Transform FindChild(Transform node, string part)
        {
            int index = 0;
            int open = part.LastIndexOf('[');
            if (open > 0 && part.EndsWith("]"))
            {
                index = int.Parse(part.Substring(open + 1, part.Length - open - 2));
                part = part.Substring(0, open);
            }
            for (int i = 0; i < node.childCount; i++)
            {
                Transform child = node.GetChild(i);
                if (child.name == part && index-- == 0)
                {
                    return child;
                }
            }
            return null;
        }

        public static void Click(string path)
        {
            GameObject obj = Find(path);
            if (!IsInteractive(obj))
            {
                throw new InvalidOperationException(path + " takes no input now");
            }
            // A finger on the screen: the tap reaches the touch listeners too.
            Engine.Touch(obj.transform.position);
            EasyTouch.FireTouchStart(obj.transform.position);
            Button button = obj.GetComponent<Button>();
            Toggle toggle = obj.GetComponent<Toggle>();
            if (button != null)
            {
                button.onClick.Invoke();
            }
            else if (toggle != null)
            {
                toggle.isOn = !toggle.isOn;
            }
            else
            {
                ExecuteEvents.Execute(obj, NewPointer(obj), ExecuteEvents.pointerClickHandler);
            }
        }

        public static void Type(string path, string text)
        {
            InputField input = Find(path).GetComponent<InputField>();
            if (input == null)
            {
                throw new ArgumentException(path + " is not an input");
            }
            input.text = text;
            input.onEndEdit.Invoke(text);
        }

        /// <summary>
        /// A finger put down on the first object, moved and lifted over the second: the handlers of
        /// the first get down, begin drag, drag, end drag and up; the second gets the drop.
        /// </summary>
        public static void Drag(string fromPath, string toPath)
        {
            GameObject from = Find(fromPath);
            PointerEventData data = NewPointer(from);
            Engine.MovePointer(from.transform.position);
            EasyTouch.FireTouchStart(from.transform.position);
            ExecuteEvents.Execute(from, data, ExecuteEvents.pointerDownHandler);
            data.dragging = true;
            data.pointerDrag = from;
            ExecuteEvents.Execute(from, data, ExecuteEvents.beginDragHandler);
            // The drop target is looked up once the drag has begun: some show only during a drag.
            GameObject to = Find(toPath);
            Engine.MovePointer(to.transform.position);
            data.position = to.transform.position;
            ExecuteEvents.Execute(from, data, ExecuteEvents.dragHandler);
            data.pointerEnter = to;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = to };
            ExecuteEvents.Execute(to, data, ExecuteEvents.dropHandler);
            ExecuteEvents.Execute(from, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            ExecuteEvents.Execute(from, data, ExecuteEvents.pointerUpHandler);
        }

        /// <summary>
        /// A finger put down on the object and held (down) or lifted (up).
        /// </summary>
        public static void Press(string path, bool down)
        {
            GameObject obj = Find(path);
            if (down)
            {
                ExecuteEvents.Execute(obj, NewPointer(obj), ExecuteEvents.pointerDownHandler);
            }
            else
            {
                ExecuteEvents.Execute(obj, NewPointer(obj), ExecuteEvents.pointerUpHandler);
            }
        }

        /// <summary>
        /// A tap on the screen: the mouse button goes down and up, and EasyTouch reports a touch start.
        /// </summary>
        public static void Touch()
        {
            Vector3 center = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Engine.Touch(center);
            EasyTouch.FireTouchStart(center);
        }

        public static void Pause()
        {
            Engine.SendPause(true);
            Engine.SendFocus(false);
        }

        public static void Resume()
        {
            Engine.SendFocus(true);
            Engine.SendPause(false);
        }

        private static PointerEventData NewPointer(GameObject target)
        {
            PointerEventData data = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            data.position = target.transform.position;
            data.pressPosition = data.position;
            data.pointerPress = target;
            return data;
        }

        /// <summary>
        /// A button takes a click when it is interactable and no raycaster above it is turned off
        /// (UIMgr turns them off while the top panel is masked).
        /// </summary>
        private static bool IsInteractive(GameObject obj)
        {
            Selectable selectable = obj.GetComponent<Selectable>();
            if (selectable != null && (!selectable.interactable || !selectable.enabled))
            {
                return false;
            }
            for (Transform t = obj.transform; t != null; t = t.parent)
            {
                GraphicRaycaster raycaster = t.GetComponent<GraphicRaycaster>();
                if (raycaster != null && !raycaster.enabled)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

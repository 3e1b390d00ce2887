using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace ArcheryHost
{
    // The host's commands, one a line: click / press / release / drag / key / wait / screen / quit.
    public static class Commands
    {
        const float Settle = 0.5f; // game time a player takes between two actions

        public static string Run(string line)
        {
            string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) return "";
            try
            {
                switch (a[0])
                {
                    case "click": return Act(a, go => UICamera.Click(go));
                    case "press": return Act(a, go => UICamera.Press(go, true));
                    case "release": return Act(a, go => UICamera.Press(go, false));
                    case "drag":
                        return Act(a, go => UICamera.Drag(go, new Vector2(Num(a[2]), Num(a[3]))));
                    case "key":
                        Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                        Game.Wait(Settle);
                        return "";
                    case "wait": Game.Wait(Num(a[1])); return "";
                    case "screen": return ScreenText();
                    case "quit": Application.Quit(); return "";
                }
                return "! unknown command: " + a[0] + "\n";
            }
            catch (Exception e)
            {
                return "! " + line.Trim() + ": " + e.GetBaseException().Message + "\n";
            }
        }

        static float Num(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static string Act(string[] a, Action<GameObject> act)
        {
            GameObject go = Find(a[1], out string error);
            if (go == null) return "! " + error + "\n";
            act(Top(go));
            Game.Wait(Settle);
            return "";
        }

        static IEnumerable<Transform> Active()
        {
            return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.gameObject.activeInHierarchy);
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        // An active object by hierarchy path (or its end), or by a name unique among active objects.
        public static GameObject Find(string path, out string error)
        {
            error = null;
            var hits = Active().Where(t => { string p = PathOf(t); return p == path || p.EndsWith("/" + path); }).ToList();
            if (hits.Count > 1) hits = hits.Where(t => t.GetComponent<Collider>() != null).ToList();
            if (hits.Count > 1)
            {
                // NGUI's touch hits the object under the deepest panel (a tutorial's copy above the screen it covers).
                int top = hits.Max(Depth);
                hits = hits.Where(t => Depth(t) == top).ToList();
            }
            if (hits.Count == 1) return hits[0].gameObject;
            error = hits.Count == 0 ? "no active object " + path
                : path + " is not unique: " + string.Join(", ", hits.Select(PathOf));
            return null;
        }

        // NGUI's touch lands on the topmost collider under it. Nothing is laid out here, so what covers a touched object
        // is an active collider stretched over the whole screen (a tutorial's mask) in a deeper panel.
        static GameObject Top(GameObject go)
        {
            foreach (Transform t in Active())
            {
                var stretch = t.GetComponent<UIStretch>();
                var collider = t.GetComponent<Collider>();
                if (stretch != null && stretch.style == UIStretch.Style.Both && collider != null && collider.enabled && Depth(t) > Depth(go.transform))
                    go = t.gameObject;
            }
            return go;
        }

        static int Depth(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.GetComponent<UIPanel>() != null && t.GetComponent<UIPanel>().depth != 0) return t.GetComponent<UIPanel>().depth;
            return 0;
        }

        static bool Shown(Behaviour b)
        {
            return b != null && b.enabled;
        }

        static string ScreenText()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene " + Application.loadedLevelName + ", screen " + Scenes.CurrentScreen());
            var ui = Active().Where(t => t.root.name == "ak_NGUIManager").ToList();
            foreach (var t in ui)
            {
                var label = t.GetComponent<UILabel>();
                if (Shown(label) && !string.IsNullOrEmpty(label.text))
                    sb.AppendLine("  " + t.parent.name + "/" + t.name + ": " + label.text.Replace("\n", " | "));
            }
            var sprites = ui.Where(t => Shown(t.GetComponent<UISprite>())).ToList();
            var buttons = ui.Where(t => t.GetComponent<Collider>() != null && t.GetComponent<Collider>().enabled).ToList();
            sb.AppendLine("  sprites: " + string.Join(" ", sprites.Select(t => Name(t, sprites) + Picture(t) + Fill(t.GetComponent<UISprite>()))));
            sb.AppendLine("  buttons: " + string.Join(" ", buttons.Select(t => Name(t, buttons))));
            var arrow = ui.FirstOrDefault(t => t.name == "guideArrow" && t.parent.parent.name.StartsWith("TutorialPanel"));
            if (arrow != null && arrow.GetComponent<UIAnchor>().container != null)
                sb.AppendLine("  tutorial points at " + arrow.GetComponent<UIAnchor>().container.name);
            sb.Append(PlayingScene.Describe());
            return sb.ToString();
        }

        // The name, with its parent's where the name alone is not unique.
        static string Name(Transform t, List<Transform> among)
        {
            return among.Count(o => o.name == t.name) > 1 ? t.parent.name + "/" + t.name : t.name;
        }

        // The sprite's picture where one is set (a map card's stage picture, a star got or not).
        static string Picture(Transform t)
        {
            string name = t.GetComponent<UISprite>().spriteName;
            return string.IsNullOrEmpty(name) ? "" : "=" + name;
        }

        static string Fill(UISprite s)
        {
            return s.fillAmount < 1f ? "(" + s.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + ")" : "";
        }
    }
}

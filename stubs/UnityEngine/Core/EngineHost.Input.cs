// Stand-in-only input delivery (part of EngineHost; no engine exists here): NGUI's camera messages
// (OnPress, OnClick, OnDrag) sent to an object as the UI camera would, and FingerGestures' drag and
// swipe raised on the live recognisers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Touch id NGUI gives the left mouse button; what every delivery here uses.
        const int MouseTouchID = -1;

        // Whether NGUI's camera could hit go: it is active and carries an enabled collider.
        public static bool IsClickable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Collider c in go.GetComponents<Collider>())
            {
                if (c.enabled)
                {
                    return true;
                }
            }
            return false;
        }

        // A click as NGUI's camera gives it: OnPress(true), OnPress(false), OnClick, each sent to go
        // without requiring a receiver. False (and nothing sent) if go cannot be clicked.
        public static bool Click(GameObject go)
        {
            if (!IsClickable(go))
            {
                return false;
            }
            Deliver(go, "OnPress", true);
            Deliver(go, "OnPress", false);
            Deliver(go, "OnClick", null);
            return true;
        }

        // OnPress(down) to go. A press needs a clickable object; a release reaches any live one.
        public static bool Press(GameObject go, bool down)
        {
            if (down ? !IsClickable(go) : go == null)
            {
                return false;
            }
            Deliver(go, "OnPress", down);
            return true;
        }

        // OnDrag(delta) to go, delta in screen pixels as NGUI gives it.
        public static bool DragObject(GameObject go, Vector2 delta)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            Deliver(go, "OnDrag", delta);
            return true;
        }

        // A whole drag gesture (started, moved, ended) of worldDelta world units, turned into screen
        // pixels through Camera.main, from the middle of the screen, on every live, enabled
        // DragRecognizer. Returns how many recognisers received it.
        public static int Drag(Vector2 worldDelta)
        {
            return DragRecognizer.RaiseDrag(ScreenMiddle, WorldToScreenDelta(worldDelta));
        }

        // A swipe ("left", "right", "up" or "down") of a quarter of the screen's height in 0.15 s,
        // on every live, enabled SwipeRecognizer. Returns how many recognisers received it.
        public static int Swipe(string direction)
        {
            FingerGestures.SwipeDirection dir;
            Vector2 unit;
            switch ((direction ?? "").Trim().ToLowerInvariant())
            {
                case "left": dir = FingerGestures.SwipeDirection.Left; unit = new Vector2(-1f, 0f); break;
                case "right": dir = FingerGestures.SwipeDirection.Right; unit = new Vector2(1f, 0f); break;
                case "up": dir = FingerGestures.SwipeDirection.Up; unit = new Vector2(0f, 1f); break;
                case "down": dir = FingerGestures.SwipeDirection.Down; unit = new Vector2(0f, -1f); break;
                default: throw new ArgumentException("swipe direction must be left, right, up or down: " + direction);
            }
            return SwipeRecognizer.RaiseSwipe(dir, ScreenMiddle, unit * (Screen.height * 0.25f), 0.15f);
        }

        // The enabled T on active objects, in hierarchy order (a snapshot).
        internal static List<T> LiveBehaviours<T>() where T : Behaviour
        {
            List<T> found = new List<T>();
            foreach (GameObject root in new List<GameObject>(AllRoots))
            {
                if (root == null || !root.activeInHierarchy)
                {
                    continue;
                }
                foreach (T comp in root.GetComponentsInChildren<T>())
                {
                    if (comp.enabled)
                    {
                        found.Add(comp);
                    }
                }
            }
            return found;
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            if (go == null)
            {
                return;
            }
            int touch = UICamera.currentTouchID;
            UICamera current = UICamera.current;
            UICamera.currentTouchID = MouseTouchID;
            UICamera.current = UICamera.First;
            try
            {
                go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
            finally
            {
                UICamera.currentTouchID = touch;
                UICamera.current = current;
            }
        }

        static Vector2 ScreenMiddle
        {
            get
            {
                return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            }
        }

        // Screen pixels covered by a world move in front of Camera.main (unchanged without one).
        static Vector2 WorldToScreenDelta(Vector2 worldDelta)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return worldDelta;
            }
            Vector3 from = cam.transform.position + cam.transform.forward * 10f;
            Vector3 a = cam.WorldToScreenPoint(from);
            Vector3 b = cam.WorldToScreenPoint(from + (Vector3)worldDelta);
            return new Vector2(b.x - a.x, b.y - a.y);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine.dll): Input, Touch, Event and the immediate-mode GUI.
// The host sets the phone's touches for a frame; a touch is also the mouse, as on a phone, and a
// touch that begins is a click for OnGUI. GUI buttons answer clicks in their rects (a RepeatButton
// while the touch it took is held); DrawTexture is recorded in Engine.Drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Touch(Vector2 position, Vector2 deltaPosition, TouchPhase phase)
        {
            this.position = position; this.deltaPosition = deltaPosition; this.phase = phase;
        }
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
        public TouchPhase phase { get; }
    }

    public static class Input
    {
        static Touch[] next = new Touch[0];
        static Touch[] current = new Touch[0];
        /// <summary>The phone's tilt.</summary>
        public static Vector3 acceleration { get; set; }
        public static bool multiTouchEnabled { get; set; }
        /// <summary>Touches for the next frame (the host's part).</summary>
        public static void SetTouches(params Touch[] touches) { next = touches; }
        internal static void BeginFrame() { current = next; next = new Touch[0]; }
        internal static void Reset() { next = current = new Touch[0]; acceleration = Vector3.zero; multiTouchEnabled = false; }

        public static Touch[] touches { get { return current.ToArray(); } }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static Vector3 mousePosition { get { return current.Length > 0 ? (Vector3)current[0].position : Vector3.zero; } }
        public static bool GetMouseButton(int button) { return button == 0 && current.Any(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled); }
        /// <summary>"Mouse X"/"Mouse Y": the first touch's movement, at Unity's default sensitivity 0.1.</summary>
        public static float GetAxis(string axisName)
        {
            if (current.Length == 0) return 0;
            if (axisName == "Mouse X") return current[0].deltaPosition.x * 0.1f;
            if (axisName == "Mouse Y") return current[0].deltaPosition.y * 0.1f;
            return 0;
        }
        /// <summary>The first touch in GUI coordinates (y down).</summary>
        internal static Vector2 GuiPoint { get { Vector3 p = mousePosition; return new Vector2(p.x, Screen.height - p.y); } }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7 }

    public sealed class Event
    {
        public static Event current { get; internal set; } = new Event();
        public EventType type { get; internal set; } = EventType.Repaint;
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; } }
        public int clickCount { get; internal set; }
    }

    public class GUIStyle
    {
        public static implicit operator GUIStyle(string str) { return new GUIStyle(); }
    }
    public sealed class GUISkin : Object { }
    public sealed class GUILayoutOption { internal float width; }

    public class GUI
    {
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static Vector2 offset;
        /// <summary>The RepeatButton that took the press (its number in the frame's calls), 0 for none.</summary>
        static int hot, controls;
        internal static float layoutY;
        public static GUISkin skin { get; set; }

        internal static void BeginFrame()
        {
            Event e = new Event();
            if (Input.touchCount > 0)
            {
                Touch t = Input.GetTouch(0);
                e.type = t.phase == TouchPhase.Began ? EventType.MouseDown : t.phase == TouchPhase.Ended ? EventType.MouseUp : EventType.MouseDrag;
                e.clickCount = t.phase == TouchPhase.Began ? 1 : 0;
            }
            Event.current = e;
            controls = 0;
            if (e.type == EventType.MouseDown || !Input.GetMouseButton(0)) hot = 0;
        }
        internal static void BeginScript() { groups.Clear(); offset = new Vector2(0, 0); layoutY = 0; }

        static bool Inside(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height).Contains(Input.GuiPoint); }
        /// <summary>True in the frame a touch begins inside the rect.</summary>
        internal static bool Clicked(Rect r) { return Event.current.type == EventType.MouseDown && Inside(r); }

        public static void BeginGroup(Rect position) { groups.Push(offset); offset = new Vector2(offset.x + position.x, offset.y + position.y); }
        public static void EndGroup() { offset = groups.Count > 0 ? groups.Pop() : new Vector2(0, 0); }
        public static void DrawTexture(Rect position, Texture image)
        {
            Engine.Drawn.Add(new KeyValuePair<Rect, Texture>(new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height), image));
        }
        /// <summary>
        /// The first RepeatButton (in script and call order) that holds the point where a touch begins
        /// takes it; that one alone is true on every frame the touch is held inside its rect.
        /// </summary>
        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            int id = ++controls;
            if (hot == 0 && Clicked(position)) hot = id;
            return hot == id && Input.GetMouseButton(0) && Inside(position);
        }
    }

    public class GUILayout
    {
        const float ButtonHeight = 21, Spacing = 4;
        public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
        /// <summary>Buttons stack down from the top left corner.</summary>
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            float w = options.Length > 0 ? options[0].width : 100;
            Rect r = new Rect(Spacing, GUI.layoutY + Spacing, w, ButtonHeight);
            GUI.layoutY += ButtonHeight + Spacing;
            return GUI.Clicked(r);
        }
    }
}

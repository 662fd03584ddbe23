// The phone's part: the Android activity's commands and the touch screen, tilt and AR camera,
// given as text lines.
//   functionName=X;key=value...   UnitySendMessage("ReceiveMessages", "getmessages", line), then a frame
//   frames N                      run N frames
//   tap X Y                       a one-finger tap at screen point X,Y (origin bottom left)
//   hold X Y N                    a finger held at X,Y for N frames
//   drag X1 Y1 X2 Y2 [N]          a one-finger drag in N moves (10 by default)
//   pinch X Y D1 D2 [N]           two fingers about X,Y going from D1 to D2 apart
//   tilt X Y Z                    the phone's acceleration
//   found NAME | lost NAME        the AR camera finds or loses the marker NAME
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Vuforia;

namespace Host
{
    public static class Phone
    {
        public static void Do(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            if (line.Contains("functionName="))
            {
                Engine.SendMessage("ReceiveMessages", "getmessages", line);
                Engine.Step();
                return;
            }
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            float[] n = w.Skip(1).Select(x => { float f; return float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0; }).ToArray();
            switch (w[0])
            {
                case "frames": Engine.Step((int)n[0]); break;
                case "tap": Hold(new Vector2(n[0], n[1]), 1); break;
                case "hold": Hold(new Vector2(n[0], n[1]), (int)n[2]); break;
                case "drag": Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]), n.Length > 4 ? (int)n[4] : 10); break;
                case "pinch": Pinch(new Vector2(n[0], n[1]), n[2], n[3], n.Length > 4 ? (int)n[4] : 10); break;
                case "tilt": Input.acceleration = new Vector3(n[0], n[1], n[2]); Engine.Step(); break;
                case "found": Track(w[1], TrackableBehaviour.Status.TRACKED); break;
                case "lost": Track(w[1], TrackableBehaviour.Status.NOT_FOUND); break;
                default: Debug.Log("host: unknown line: " + line); break;
            }
        }

        static void Frame(params Touch[] touches) { Input.SetTouches(touches); Engine.Step(); }

        public static void Hold(Vector2 at, int frames)
        {
            Frame(new Touch(at, new Vector2(0, 0), TouchPhase.Began));
            for (int i = 1; i < frames; i++) Frame(new Touch(at, new Vector2(0, 0), TouchPhase.Stationary));
            Frame(new Touch(at, new Vector2(0, 0), TouchPhase.Ended));
        }

        public static void Drag(Vector2 from, Vector2 to, int moves)
        {
            Vector2 step = (to - from) * (1f / moves);
            Frame(new Touch(from, new Vector2(0, 0), TouchPhase.Began));
            for (int i = 1; i <= moves; i++) Frame(new Touch(from + step * i, step, TouchPhase.Moved));
            Frame(new Touch(to, new Vector2(0, 0), TouchPhase.Ended));
        }

        public static void Pinch(Vector2 centre, float from, float to, int moves)
        {
            Vector2 Finger(float apart, int side) { return centre + new Vector2(side * apart / 2, 0); }
            float step = (to - from) / moves;
            Frame(new Touch(Finger(from, -1), new Vector2(0, 0), TouchPhase.Began), new Touch(Finger(from, 1), new Vector2(0, 0), TouchPhase.Began));
            for (int i = 1; i <= moves; i++)
            {
                float apart = from + step * i;
                Frame(new Touch(Finger(apart, -1), new Vector2(-step / 2, 0), TouchPhase.Moved), new Touch(Finger(apart, 1), new Vector2(step / 2, 0), TouchPhase.Moved));
            }
            Frame(new Touch(Finger(to, -1), new Vector2(0, 0), TouchPhase.Ended), new Touch(Finger(to, 1), new Vector2(0, 0), TouchPhase.Ended));
        }

        static void Track(string marker, TrackableBehaviour.Status status)
        {
            GameObject target = GameObject.Find(marker);
            TrackableBehaviour trackable = target == null ? null : target.GetComponent<TrackableBehaviour>();
            if (trackable == null) { Debug.Log("host: no marker " + marker); return; }
            trackable.OnTrackerUpdate(status);
            Engine.Step();
        }
    }
}

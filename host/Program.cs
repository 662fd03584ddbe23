// The start: opens the start level, runs frames, and plays the phone's part from the lines on
// standard input (see Phone.cs). Prints each call made on the Android activity and each log line.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Engine.OnLog = line => Console.WriteLine("log: " + line);
            Engine.OnActivityCall = (method, a) => Console.WriteLine("activity: " + method + "(" + string.Join(", ", a.Select(x => "\"" + x + "\"")) + ")");
            Levels.Boot();
            Engine.Step(3);
            string line;
            while ((line = Console.ReadLine()) != null) Phone.Do(line);
            Engine.Step();
            return 0;
        }
    }
}

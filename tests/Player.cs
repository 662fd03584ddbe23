// Test helper: a fresh player with the program's statics as they were before the first start, so
// that every test begins at the app's launch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Player
    {
        static List<KeyValuePair<FieldInfo, object>> launch;

        /// <summary>Launches the app: statics back to their first values, the start level, three frames.</summary>
        public static void Launch()
        {
            if (launch == null)
            {
                var types = new[] { typeof(Loading), typeof(Vuforia.TrackableBehaviour) }.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters).ToList();
                foreach (Type t in types) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                launch = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                              .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList();
            }
            foreach (var field in launch) field.Key.SetValue(null, Copy(field.Value));
            Levels.Boot();
            Engine.Step(3);
        }

        static object Copy(object value)
        {
            if (value is Array) return ((Array)value).Clone();
            if (value is IDictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in (IDictionary)value) copy[e.Key] = e.Value;
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in (IList)value) copy.Add(x);
                return copy;
            }
            return value;
        }

        /// <summary>Goes to a view: ChangeScene, then the frames the level load takes.</summary>
        public static void Scene(string name) { Phone.Do("functionName=ChangeScene;SceneName=" + name); Engine.Step(2); }

        /// <summary>Dresses the model of that sex with a ChangeCloth whose JSON names no bundles.</summary>
        public static void Wear(string sex = "Female", string clothsName = "all")
        {
            string json = Path.Combine(Folder(), "model.json");
            File.WriteAllText(json, "{\"modelGender\":\"" + sex + "\",\"modelHeadPath\":\"null\",\"modelClothesDetail\":[],\"modelAttachmentDetail\":[]}");
            Phone.Do("functionName=ChangeCloth;fileContent=" + json + ";clothsName=" + clothsName);
            Engine.Step(2);
        }

        /// <summary>The Android activity's calls, by method name.</summary>
        public static List<object[]> Calls(string method)
        {
            return Engine.ActivityCalls.Where(c => c.Key == method).Select(c => c.Value).ToList();
        }

        /// <summary>A fresh folder for a test's input files.</summary>
        public static string Folder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dressup-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}

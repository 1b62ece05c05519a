// Stands in for the Unity engine's player loop: the host calls Frame to play frames of the scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        internal static float time;

        /// <summary>Starts again from an empty scene.</summary>
        public static void NewScene()
        {
            scene.Clear();
            invokes.Clear();
            time = 0;
        }

        /// <summary>Plays frames as the engine's loop would: Awake and Start for what has come alive,
        /// FixedUpdate, the physics step, Update, the Invokes that fall due, then time moves on.</summary>
        public static void Frame(int count = 1)
        {
            for (int n = 0; n < count; n++)
            {
                Wake();
                Each("FixedUpdate");
                foreach (Rigidbody r in scene.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Rigidbody>()).ToList())
                    r.Step(Time.deltaTime);
                Wake();
                Each("Update");
                time += Time.deltaTime;
                foreach (var i in invokes.Where(i => i.Item3 <= time).ToList())
                {
                    invokes.Remove(i);
                    if (i.Item1) i.Item1.Call(i.Item2);
                }
            }
        }

        static List<MonoBehaviour> Live()
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
        }

        static void Wake()
        {
            foreach (MonoBehaviour b in Live().Where(b => !b.awoken)) { b.awoken = true; b.Call("Awake"); }
            foreach (MonoBehaviour b in Live().Where(b => b.enabled && !b.started)) { b.started = true; b.Call("Start"); }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Live())
                if (b && b.enabled && b.gameObject.activeInHierarchy) b.Call(method);
        }
    }
}

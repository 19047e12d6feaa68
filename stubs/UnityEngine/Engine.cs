// A plain stand-in for the Unity engine: the host's part, which runs frames and loads a fresh scene,
// and the coroutines with what they wait for.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> notStarted = new List<MonoBehaviour>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<GameObject> kept = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static double time;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public bool endOfFrame;
        }

        /// <summary>
        /// One frame: Awake then Start of the components added since the last one, the coroutines
        /// that are due, those waiting for the end of the frame, then the pending Destroys.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            time += deltaTime;
            List<MonoBehaviour> added = new List<MonoBehaviour>(notStarted);
            notStarted.Clear();
            foreach (string message in new[] { "Awake", "Start" })
            {
                foreach (MonoBehaviour behaviour in added)
                {
                    behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
                }
            }
            foreach (Routine routine in routines.Where(r => !r.endOfFrame && time >= r.resumeAt).ToList())
            {
                Advance(routine);
            }
            foreach (Routine routine in routines.Where(r => r.endOfFrame).ToList())
            {
                Advance(routine);
            }
            foreach (GameObject g in toDestroy)
            {
                Remove(g);
            }
            toDestroy.Clear();
        }

        /// <summary>
        /// Begins a fresh scene: every object goes but those marked DontDestroyOnLoad.
        /// </summary>
        public static void LoadEmptyScene()
        {
            foreach (GameObject g in objects.ToList())
            {
                if (g.transform.parent == null && !kept.Contains(g))
                {
                    Remove(g);
                }
            }
            toDestroy.Clear();
        }

        static void Remove(GameObject g)
        {
            g.transform.SetParent(null);
            while (g.transform.childCount > 0)
            {
                Remove(g.transform.GetChild(0).gameObject);
            }
            objects.Remove(g);
            kept.Remove(g);
            notStarted.RemoveAll(b => b.gameObject == g);
            routines.RemoveAll(r => r.owner.gameObject == g);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Advance(new Routine { owner = owner, body = body });
        }

        /// <summary>
        /// Runs the coroutine to its next yield. null waits for the next frame.
        /// </summary>
        static void Advance(Routine routine)
        {
            routines.Remove(routine);
            if (routine.body.MoveNext())
            {
                routine.endOfFrame = routine.body.Current is WaitForEndOfFrame;
                routine.resumeAt = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
                routines.Add(routine);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }
}

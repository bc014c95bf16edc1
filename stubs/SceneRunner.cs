// Stand-in for the Unity player's main loop (UnityEngine.SceneManagement): holds the scene's
// objects and runs its frames in real time, with plain gravity and box overlaps in place of
// Unity's physics. It draws nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The host's handle on the scene: a frame starts new behaviours, moves the bodies and reports
    /// their collisions, updates every behaviour in creation order, resumes coroutines, then
    /// removes what was destroyed.
    /// </summary>
    public static class SceneRunner
    {
        const double FrameSeconds = 1.0 / 60.0;

        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        static readonly List<(MonoBehaviour Owner, IEnumerator Routine, double ResumeAt)> Coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Stopwatch Clock = new Stopwatch();
        static HashSet<(GameObject, GameObject)> Contacts = new HashSet<(GameObject, GameObject)>();
        static double LastFrame;
        static double GameTime;

        /// <summary>
        /// The scene's objects in creation order.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => SceneObjects;

        /// <summary>
        /// Empties the scene and starts its clock, before a scene is loaded.
        /// </summary>
        public static void Reset()
        {
            SceneObjects.Clear();
            Coroutines.Clear();
            Contacts.Clear();
            Clock.Restart();
            LastFrame = 0;
            GameTime = 0;
            Input.Clicked = false;
        }

        /// <summary>
        /// A game object outside the scene, to be copied by Instantiate.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>
        /// The left mouse button is pressed in the next frame.
        /// </summary>
        public static void Click()
        {
            Input.Clicked = true;
        }

        /// <summary>
        /// Waits until a sixtieth of a second has passed since the last frame, then runs one.
        /// </summary>
        public static void Frame()
        {
            while (Clock.Elapsed.TotalSeconds - LastFrame < FrameSeconds)
            {
                Thread.Sleep(1);
            }

            double now = Clock.Elapsed.TotalSeconds;
            Time.deltaTime = (float)(now - LastFrame) * Time.timeScale;
            LastFrame = now;
            GameTime += Time.deltaTime;

            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.Started)
                {
                    behaviour.Started = true;
                    Call(behaviour, "Start");
                }
            }

            Simulate();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.Started)
                {
                    Call(behaviour, "Update");
                }
            }

            foreach (var coroutine in Coroutines.ToArray())
            {
                if (coroutine.ResumeAt <= GameTime && coroutine.Owner.gameObject.activeSelf)
                {
                    Coroutines.Remove(coroutine);
                    Resume(coroutine.Owner, coroutine.Routine);
                }
            }

            // Children come after their parents, so one pass carries a destroy down the hierarchy.
            foreach (GameObject obj in SceneObjects)
            {
                if (obj.transform.parent != null && obj.transform.parent.gameObject.Destroyed)
                {
                    obj.Destroyed = true;
                }
            }

            SceneObjects.RemoveAll(obj => obj.Destroyed);
            Coroutines.RemoveAll(coroutine => coroutine.Owner.gameObject.Destroyed);
            Input.Clicked = false;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Coroutines.Add((owner, routine, GameTime + ((routine.Current as WaitForSeconds)?.Seconds ?? 0f)));
            }
        }

        /// <summary>
        /// The behaviours of the objects that are in the scene when it is called, each handed on
        /// only while its object is active.
        /// </summary>
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject obj in SceneObjects.ToArray())
            {
                foreach (Component component in obj.Components)
                {
                    if (obj.activeSelf && component is MonoBehaviour behaviour)
                    {
                        yield return behaviour;
                    }
                }
            }
        }

        /// <summary>
        /// Dynamic, simulated bodies gain gravity and move by their velocity; each pair of a moving
        /// body and an object with a SpriteRenderer whose boxes start or stop overlapping is told
        /// so on both sides.
        /// </summary>
        static void Simulate()
        {
            float dt = Time.deltaTime;
            var moving = new List<GameObject>();
            foreach (GameObject obj in SceneObjects)
            {
                Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
                if (obj.activeSelf && body != null && body.bodyType == RigidbodyType2D.Dynamic && body.simulated)
                {
                    body.velocity = new Vector2(body.velocity.x + Physics2D.gravity.x * dt, body.velocity.y + Physics2D.gravity.y * dt);
                    Vector3 position = obj.transform.position;
                    obj.transform.position = new Vector3(position.x + body.velocity.x * dt, position.y + body.velocity.y * dt, position.z);
                    moving.Add(obj);
                }
            }

            var touching = new HashSet<(GameObject, GameObject)>();
            foreach (GameObject mover in moving)
            {
                foreach (GameObject other in SceneObjects)
                {
                    if (other != mover && other.activeSelf && other.GetComponent<SpriteRenderer>() != null && Overlap(mover.transform, other.transform))
                    {
                        touching.Add(mover.Serial < other.Serial ? (mover, other) : (other, mover));
                    }
                }
            }

            TellBoth(touching, Contacts, "OnCollisionEnter2D");
            TellBoth(Contacts, touching, "OnCollisionExit2D");
            Contacts = touching;
        }

        /// <summary>
        /// Sends the message to both sides of each pair that is not among the others.
        /// </summary>
        static void TellBoth(HashSet<(GameObject, GameObject)> pairs, HashSet<(GameObject, GameObject)> others, string message)
        {
            foreach (var pair in pairs)
            {
                if (!others.Contains(pair))
                {
                    Tell(pair.Item1, pair.Item2, message);
                    Tell(pair.Item2, pair.Item1, message);
                }
            }
        }

        static bool Overlap(Transform a, Transform b)
        {
            return Math.Abs(a.position.x - b.position.x) * 2f < Math.Abs(a.localScale.x) + Math.Abs(b.localScale.x)
                && Math.Abs(a.position.y - b.position.y) * 2f < Math.Abs(a.localScale.y) + Math.Abs(b.localScale.y);
        }

        static void Tell(GameObject target, GameObject other, string message)
        {
            if (target.activeSelf && !target.Destroyed)
            {
                foreach (Component component in target.Components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        Call(behaviour, message, new Collision2D(other));
                    }
                }
            }
        }

        /// <summary>
        /// Calls the behaviour's method of that name, private ones included, if it has one.
        /// </summary>
        static void Call(MonoBehaviour behaviour, string name, params object[] arguments)
        {
            var key = (behaviour.GetType(), name);
            if (!Methods.TryGetValue(key, out MethodInfo method))
            {
                method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Methods[key] = method;
            }

            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }
}

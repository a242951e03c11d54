// Stands in for the Unity engine's player loop: the host builds scenes, presses keys and runs frames here.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        /// <summary>
        /// Builds scene i by making its objects; set by the host.
        /// </summary>
        public static System.Action<int> buildScene;
        public static List<GameObject> objects = new List<GameObject>();
        public static int frame;
        public static bool quit;
        public static int errors;
        internal static int sceneToLoad = -1;
        static float fixedTime;
        internal static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        /// <summary>
        /// The key counts as down and held in the next frame.
        /// </summary>
        public static void Press(KeyCode key) {
            pressed.Add(key);
        }

        /// <summary>
        /// Takes the object and its children out of the scene: a prefab is not found, updated or drawn.
        /// </summary>
        public static void Prefab(GameObject go) {
            foreach (GameObject g in go.Tree()) objects.Remove(g);
        }

        /// <summary>
        /// Destroys the loaded scene, builds scene index, then wakes every object of it.
        /// </summary>
        public static void Load(int index) {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            doomed.Clear();
            contacts.Clear();
            sceneToLoad = -1;
            fixedTime = 0;
            buildScene(index);
            foreach (GameObject go in objects.ToArray()) Send(go, "Awake");
        }

        /// <summary>
        /// One frame: Start where due, FixedUpdate and triggers for each fixed step due, Update,
        /// coroutines, then the end of the frame's destroys and scene load. Objects made during the
        /// frame first run on the next.
        /// </summary>
        public static void Frame() {
            frame++;
            Input.keys = pressed;
            pressed = new HashSet<KeyCode>();
            GameObject[] live = objects.ToArray();
            Each(live, mb => {
                if (mb.started) return;
                mb.started = true;
                Call(mb, "Start", null);
            });
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) {
                Each(live, mb => Call(mb, "FixedUpdate", null));
                Triggers();
            }
            Each(live, mb => Call(mb, "Update", null));
            Each(live, mb => {
                foreach (MonoBehaviour.Routine r in mb.routines.ToArray()) {
                    if (r.frame == frame) continue;
                    r.frame = frame;
                    if (!r.steps.MoveNext()) mb.routines.Remove(r);
                }
            });
            for (int i = 0; i < doomed.Count; i++) {
                if (doomed[i].Value > 0) {
                    doomed[i] = new KeyValuePair<Object, float>(doomed[i].Key, doomed[i].Value - Time.deltaTime);
                    continue;
                }
                doomed[i].Key.Kill();
                doomed.RemoveAt(i--);
            }
            if (sceneToLoad >= 0) Load(sceneToLoad);
        }

        static void Each(GameObject[] live, System.Action<MonoBehaviour> act) {
            foreach (GameObject go in live) {
                foreach (Component c in go.components.ToArray()) {
                    if (c is MonoBehaviour mb && go.activeInHierarchy && !mb.destroyed) act(mb);
                }
            }
        }

        internal static void Send(GameObject go, string message, object argument = null) {
            foreach (Component c in go.components.ToArray()) Call(c, message, argument);
        }

        /// <summary>
        /// Calls the script's method of that name, if it has one; an exception is logged and the
        /// frame goes on, as in the engine.
        /// </summary>
        static void Call(Component c, string message, object argument) {
            if (!messages.TryGetValue((c.GetType(), message), out MethodInfo method)) {
                method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(c.GetType(), message)] = method;
            }
            if (method == null) return;
            try {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e) {
                errors++;
                System.Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>
        /// OnTriggerEnter2D reaches both objects when two boxes, one at least with a Rigidbody2D,
        /// start to overlap or touch.
        /// </summary>
        static void Triggers() {
            List<Collider2D> boxes = new List<Collider2D>();
            foreach (GameObject go in objects) {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) {
                    if (c is Collider2D box) boxes.Add(box);
                }
            }
            int n = boxes.Count;
            Vector3[] at = new Vector3[n];
            Vector3[] half = new Vector3[n];
            bool[] body = new bool[n];
            for (int i = 0; i < n; i++) {
                at[i] = boxes[i].transform.position;
                half[i] = boxes[i].transform.lossyScale * 0.5f;
                body[i] = boxes[i].GetComponent<Rigidbody2D>() != null;
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < n; i++) {
                for (int j = i + 1; j < n; j++) {
                    if (!body[i] && !body[j]) continue;
                    if (Mathf.Abs(at[i].x - at[j].x) > Mathf.Abs(half[i].x) + Mathf.Abs(half[j].x) + 0.001f) continue;
                    if (Mathf.Abs(at[i].y - at[j].y) > Mathf.Abs(half[i].y) + Mathf.Abs(half[j].y) + 0.001f) continue;
                    now.Add((boxes[i], boxes[j]));
                    if (contacts.Contains((boxes[i], boxes[j]))) continue;
                    Send(boxes[i].gameObject, "OnTriggerEnter2D", boxes[j]);
                    Send(boxes[j].gameObject, "OnTriggerEnter2D", boxes[i]);
                }
            }
            contacts = now;
        }
    }
}

// Stands in for the Unity engine: objects, game objects, components, transforms and scripts.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        /// <summary>
        /// Copies the object with its children and components; the copy's scripts wake at once.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            foreach (GameObject go in copy.Tree()) {
                Engine.Send(go, "Awake");
            }
            return copy;
        }

        public static void Destroy(Object obj) {
            Destroy(obj, 0f);
        }

        /// <summary>
        /// Takes effect at the end of the frame in which the delay runs out.
        /// </summary>
        public static void Destroy(Object obj, float t) {
            if (!(obj is null)) Engine.doomed.Add(new KeyValuePair<Object, float>(obj, t));
        }

        internal virtual void Kill() {
            destroyed = true;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) {
            if (a is null || a.destroyed) return b is null || b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object {
        public string name;
        public string tag = "Untagged";
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>
        /// A new object belongs to the loaded scene; Engine.Prefab takes it out.
        /// </summary>
        public GameObject(string name) {
            this.name = name;
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// This only sets the flag. Unity also calls OnEnable or OnDisable on the object's scripts,
        /// which this stub never does.
        /// </summary>
        public void SetActive(bool value) {
            active = value;
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component c in components) {
                if (c is T found) return found;
            }
            return null;
        }

        /// <summary>
        /// This does not run the new script's Awake, unlike Unity, which calls it at once on an
        /// active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) {
            foreach (GameObject go in Engine.objects) {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            foreach (GameObject go in Engine.objects) {
                if (go.tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }

        internal GameObject Copy(Transform parent) {
            GameObject go = new GameObject(name);
            go.tag = tag;
            go.active = active;
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            go.transform.eulerAngles = transform.eulerAngles;
            go.transform.Attach(parent);
            foreach (Component c in components) {
                Component copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
            }
            foreach (Transform child in transform) {
                child.gameObject.Copy(go.transform);
            }
            return go;
        }

        internal IEnumerable<GameObject> Tree() {
            yield return this;
            foreach (Transform child in transform) {
                foreach (GameObject go in child.gameObject.Tree()) yield return go;
            }
        }

        /// <summary>
        /// This marks the objects but not their components. A component of a destroyed object
        /// therefore still compares unequal to null here, unlike in Unity.
        /// </summary>
        internal override void Kill() {
            foreach (GameObject go in Tree()) {
                go.destroyed = true;
                Engine.objects.Remove(go);
            }
            transform.Attach(null);
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// A field-by-field copy in which every array and collection is a copy of its own.
        /// </summary>
        internal Component Copy() {
            Component copy = (Component)MemberwiseClone();
            for (System.Type t = GetType(); t != null; t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object value = f.GetValue(this);
                    if (value is System.Array array) f.SetValue(copy, array.Clone());
                    else if (value is ICollection && value.GetType().IsGenericType) f.SetValue(copy, System.Activator.CreateInstance(value.GetType(), value));
                }
            }
            return copy;
        }

        internal override void Kill() {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public enum Space { World }

    public class Transform : Component, IEnumerable {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

        internal Vector3 lossyScale {
            get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        /// <summary>
        /// The world position: the parent's position plus this offset scaled by the parent's scale.
        /// </summary>
        public Vector3 position {
            // This ignores the parent's rotation, which Unity applies to the offset.
            get { return parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set {
                if (parentTransform is null) {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parentTransform.position;
                Vector3 scale = parentTransform.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent) {
            Vector3 world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent) {
            if (!(parentTransform is null)) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (!(newParent is null)) newParent.children.Add(this);
        }

        public void Translate(Vector3 translation, Space relativeTo) {
            position += translation;
        }

        /// <summary>
        /// Turns about the z axis through point; a negative angle turns clockwise on screen.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            // This uses only the z part of the axis, unlike Unity, which turns about any axis.
            double radian = angle * axis.z * System.Math.PI / 180;
            double cos = System.Math.Round(System.Math.Cos(radian), 6);
            double sin = System.Math.Round(System.Math.Sin(radian), 6);
            Vector3 d = position - point;
            position = point + new Vector3((float)(d.x * cos - d.y * sin), (float)(d.x * sin + d.y * cos), d.z);
            eulerAngles.z += angle * axis.z;
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        public IEnumerator GetEnumerator() {
            return children.ToArray().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        internal class Routine {
            public IEnumerator steps;
            public int frame;
        }

        public static void print(object message) {
            System.Console.Error.WriteLine(message);
        }

        /// <summary>
        /// Runs the routine to its first yield; `yield return null` resumes it on a later frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            // Whatever the routine yields, it resumes on the next frame, so a yielded
            // WaitForSeconds does not wait here as it does in Unity.
            if (routine.MoveNext()) routines.Add(new Routine { steps = routine, frame = Engine.frame });
        }

        public void StopAllCoroutines() {
            routines.Clear();
        }
    }
}

// Stands in for the Unity engine's built-in components: sprites, lines, 2D physics, text and buttons.
namespace UnityEngine {
    public class Material {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class SpriteRenderer : Component {
        public int sortingOrder;
        Material own;

        /// <summary>
        /// Each renderer has a material of its own.
        /// </summary>
        public Material material {
            get { return own ?? (own = new Material()); }
            set { own = value; }
        }
    }

    public class LineRenderer : Component {
        public Vector3[] points = new Vector3[2];

        public void SetPosition(int index, Vector3 position) {
            points[index] = position;
        }
    }

    public class Rigidbody2D : Component {
    }

    public class Collider2D : Component {
    }

    /// <summary>
    /// A box one unit wide and high, scaled with its object.
    /// </summary>
    public class BoxCollider2D : Collider2D {
    }
}

namespace TMPro {
    public class TextMeshProUGUI : UnityEngine.Component {
        public string text = "";
        public UnityEngine.Color color = new UnityEngine.Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.UI {
    /// <summary>
    /// A button clicked with a key of the keyboard.
    /// </summary>
    public class Button : MonoBehaviour {
        public KeyCode key;
        public System.Action onClick;

        void Update() {
            if (Input.GetKeyDown(key)) onClick();
        }
    }
}

// Stand-in for Unity's engine: objects, components, scripts and the transform hierarchy.
// It draws nothing; only what the game's scripts and the start call is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool alive => true;

        internal virtual Object Clone() => (Object)MemberwiseClone();

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            (a is null || !a.alive) ? (b is null || !b.alive) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o)
        {
            // Only game objects are destroyed here; passing a component does nothing, unlike
            // Unity, which removes that component.
            if (o is GameObject g && g.alive) Engine.dying.Add(g);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            if (o is GameObject g) g.keep = true;
        }

        // The active objects of that type in the scene, game objects or components.
        public static Object[] FindObjectsOfType(Type type) => Engine.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();

        /// <summary>
        /// The copy keeps the original's name here, while Unity adds "(Clone)" to it.
        /// </summary>
        public static Object Instantiate(Object original) =>
            original is GameObject g ? g.Copy(null) : original.Clone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, destroyed;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        internal override bool alive => !destroyed;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));

        public void SetActive(bool value) => active = value;

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Finds the type by its name among the stand-in's and the game's types.
        public Component AddComponent(string type) => AddComponent(AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
            .SelectMany(a => a.GetTypes()).First(t => t.Name == type && t.IsSubclassOf(typeof(Component))));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type));
            if (c is TextMesh) AddComponent(typeof(Renderer));
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        // A name, or a path of names ("a/b", "/root/child"); the oldest active match wins.
        public static GameObject Find(string path)
        {
            var names = path.TrimStart('/').Split('/');
            foreach (var g in Engine.objects)
            {
                var t = g.transform;
                int i = names.Length - 1;
                while (i >= 0 && !(t is null) && t.name == names[i]) { t = t.parent; i--; }
                if (i < 0 && (!path.StartsWith("/") || t is null) && g.activeInHierarchy) return g;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            foreach (var c in components.Where(c => !(c is Transform))) copy.Attach((Component)c.Clone());
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;
            foreach (var child in transform.children.ToArray()) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool alive => gameObject.alive;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public Transform transform => gameObject.transform;
        public AudioSource audio => gameObject.audio;
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        // Runs the coroutine at once up to its first yield.
        public void StartCoroutine_Auto(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Transform : Component
    {
        Vector3 angles, pos;
        Transform above;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition { get => pos; set => pos = value; }
        public Vector3 position
        {
            // The parent's position is simply added, ignoring its rotation and scale, unlike
            // Unity, which rotates and scales the local position by the parent.
            get => parent is null ? pos : parent.position + pos;
            set => pos = parent is null ? value : value - parent.position;
        }
        public Vector3 localEulerAngles { get => angles; set => angles = Wrap(value); }
        public Vector3 eulerAngles
        {
            // Angles are added axis by axis here, unlike Unity, which composes the parent's and
            // child's rotations.
            get => parent is null ? angles : Wrap(parent.eulerAngles + angles);
            set => angles = Wrap(parent is null ? value : value - parent.eulerAngles);
        }

        // Setting the parent keeps the world position and angles, as in Unity.
        public Transform parent
        {
            get => above;
            set { var p = position; var a = eulerAngles; SetParent(value); position = p; eulerAngles = a; }
        }

        internal void SetParent(Transform p)
        {
            above?.children.Remove(this);
            above = p;
            p?.children.Add(this);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/'))
                if ((t = t?.children.FirstOrDefault(c => c.name == n)) is null) return null;
            return t;
        }

        public Vector3 right => Column(0);
        public Vector3 up => Column(1);
        public Vector3 forward => Column(2);

        public void Rotate(Vector3 axis, float angle) => eulerAngles = Euler(Mul(Matrix(eulerAngles), AxisAngle(axis, angle)));

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = AxisAngle(axis, angle);
            var d = position - point;
            position = point + new Vector3(
                turn[0] * d.x + turn[1] * d.y + turn[2] * d.z,
                turn[3] * d.x + turn[4] * d.y + turn[5] * d.z,
                turn[6] * d.x + turn[7] * d.y + turn[8] * d.z);
            eulerAngles = Euler(Mul(turn, Matrix(eulerAngles)));
        }

        static Vector3 Wrap(Vector3 v) => new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));
        static float Wrap(float a)
        {
            a %= 360f;
            if (a <= 0) a += 360f;
            return a >= 360f ? a - 360f : a;
        }

        // Rotation matrices, row by row; Unity turns by z, then x, then y.
        Vector3 Column(int i)
        {
            var m = Matrix(eulerAngles);
            return new Vector3(m[i], m[3 + i], m[6 + i]);
        }

        static float[] Matrix(Vector3 e)
        {
            const float r = Mathf.PI / 180f;
            float cx = Mathf.Cos(e.x * r), sx = Mathf.Sin(e.x * r), cy = Mathf.Cos(e.y * r), sy = Mathf.Sin(e.y * r), cz = Mathf.Cos(e.z * r), sz = Mathf.Sin(e.z * r);
            return new[] {
                cy * cz + sy * sx * sz, -cy * sz + sy * sx * cz, sy * cx,
                cx * sz, cx * cz, -sx,
                -sy * cz + cy * sx * sz, sy * sz + cy * sx * cz, cy * cx };
        }

        static Vector3 Euler(float[] m)
        {
            const float d = 180f / Mathf.PI;
            return new Vector3((float)Math.Asin(Math.Clamp(-m[5], -1f, 1f)) * d, (float)Math.Atan2(m[2], m[8]) * d, (float)Math.Atan2(m[3], m[4]) * d);
        }

        static float[] AxisAngle(Vector3 n, float angle)
        {
            n = n / Vector3.Distance(n, Vector3.zero);
            float c = Mathf.Cos(angle * Mathf.PI / 180f), s = Mathf.Sin(angle * Mathf.PI / 180f), t = 1 - c;
            return new[] {
                t * n.x * n.x + c, t * n.x * n.y - s * n.z, t * n.x * n.z + s * n.y,
                t * n.x * n.y + s * n.z, t * n.y * n.y + c, t * n.y * n.z - s * n.x,
                t * n.x * n.z - s * n.y, t * n.y * n.z + s * n.x, t * n.z * n.z + c };
        }

        static float[] Mul(float[] a, float[] b)
        {
            var m = new float[9];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    m[3 * i + j] = a[3 * i] * b[j] + a[3 * i + 1] * b[3 + j] + a[3 * i + 2] * b[6 + j];
            return m;
        }
    }
}

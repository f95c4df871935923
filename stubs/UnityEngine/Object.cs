// Plain stand-in for the Unity engine: objects, components and the scene that holds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        // Components in the order they were made; destroyed ones are taken out at once.
        internal static List<Component> live = new List<Component>();

        public virtual string name { get; set; } = "";

        internal virtual bool IsDestroyed => false;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original)
        {
            var component = original as Component;
            var source = component != null ? component.gameObject : (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.transform.position = source.transform.position;
            foreach (var c in source.components)
                copy.Attach(c.Copy());
            return component != null ? copy.components[source.components.IndexOf(component)] : copy;
        }

        /// <summary>
        /// Unity's Destroy on a component removes only that component and waits until the end of
        /// the frame. This stub marks the whole GameObject destroyed and drops all its components
        /// from the scene at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var gameObject = obj as GameObject ?? ((Component)obj).gameObject;
            gameObject.destroyed = true;
            live.RemoveAll(c => ReferenceEquals(c.gameObject, gameObject));
        }

        public static Object[] FindObjectsOfType(Type type) => live.Where(type.IsInstanceOfType).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name) { this.name = name; }

        internal override bool IsDestroyed => destroyed;

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (!destroyed) live.Add(c);
        }

        /// <summary>
        /// Unity calls Awake as soon as a component is added; this stub never calls Awake.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            // Serialised fields start as the engine loads them: strings empty, styles new.
            foreach (var f in type.GetFields())
            {
                if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
                if (f.FieldType == typeof(GUIStyle) && f.GetValue(c) == null) f.SetValue(c, new GUIStyle());
            }
            Attach(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 eulerAngles;

        /// <summary>
        /// Unity composes rotations and returns eulerAngles within 0 to 360, while this stub just
        /// adds the angles.
        /// </summary>
        public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        internal override bool IsDestroyed => gameObject.destroyed;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }

        public void StartCoroutine(IEnumerator routine) { Driver.StartCoroutine(this, routine); }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        Vector3[] points = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) => points[index];
        /// <summary>
        /// Width and colours are ignored here, whereas Unity keeps them for drawing.
        /// </summary>
        public void SetWidth(float start, float end) { }
        public void SetColors(Color start, Color end) { }

        internal override Component Copy()
        {
            var copy = (LineRenderer)base.Copy();
            copy.points = (Vector3[])points.Clone();
            return copy;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main => live.OfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        float PixelsPerUnit => Screen.height / 2f / orthographicSize;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit + c.x, (p.y - Screen.height / 2f) / PixelsPerUnit + c.y, p.z + c.z);
        }
    }

    public class Texture : Object { }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }
}

// Stand-in for the Unity engine: the called members, and the messages that Unity sends.
using System.Collections.Generic;
using static System.Reflection.BindingFlags;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        public int GetInstanceID() => GetHashCode();

        public static void Destroy(Component component)
        {
            // This removes the component and sends OnDestroy at once, while Unity defers
            // destruction to the end of the frame.
            if (component.gameObject.components.Remove(component))
                component.Send("OnDestroy");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal void Send(string message) =>
            GetType().GetMethod(message, Instance | Public | NonPublic)?.Invoke(this, null);
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        readonly List<Transform> children = [];
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform parent) => parent?.children.Add(this);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = [];
        bool active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new() { gameObject = this };
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name, gameObject = this };
            components.Add(component);
            if (active)
            {
                component.Send("Awake");
                component.Send("OnEnable");
            }
            return component;
        }

        public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

        public void SetActive(bool value)
        {
            // Activating sends only OnEnable, so a component added while inactive never gets Awake
            // here, unlike Unity, which calls Awake on first activation.
            if (value && !active)
                components.ForEach(c => c.Send("OnEnable"));
            active = value;
        }
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> registered = new();
        public static T Load<T>(string path) where T : Object => registered.GetValueOrDefault(path) as T;
    }

    public interface ISerializationCallbackReceiver
    {
        void OnAfterDeserialize();
    }
}

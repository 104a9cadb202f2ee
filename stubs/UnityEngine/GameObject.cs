// Stand-in for the Unity engine: GameObject, with its components, tags and messages. Objects made
// while the host builds prefabs are kept out of the scene: never found, never updated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;
		internal bool keep;

		public Transform transform { get; }

		public GameObject(string name) : this(name, !Engine.buildingPrefabs) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			transform = new Transform();
			Attach(transform);
			if (inScene) Engine.scene.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (inScene) Engine.Added(c);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public T[] GetComponents<T>() where T : Component => components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();

		// Calls the method on every component that has it, whatever its access.
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name && !g.destroyed);
		public static GameObject FindWithTag(string tag) => Engine.scene.Find(g => g.tag == tag && !g.destroyed);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.FindAll(g => g.tag == tag && !g.destroyed).ToArray();

		// Unity 3 shortcuts: a blank component is added on first use, as the missing art would have had.
		internal T Shortcut<T>() where T : Component => GetComponent<T>() ?? AddComponent<T>();
		public Renderer renderer => Shortcut<Renderer>();
		public AudioSource audio => Shortcut<AudioSource>();
		public Animation animation => Shortcut<Animation>();
		public GUITexture guiTexture => Shortcut<GUITexture>();
		public GUIText guiText => Shortcut<GUIText>();
		public Light light => Shortcut<Light>();
	}
}

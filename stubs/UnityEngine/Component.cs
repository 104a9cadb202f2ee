// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour. The messages a script
// answers (Awake, Start, Update, FixedUpdate, OnLevelWasLoaded, OnApplicationPause) are found by
// name, whatever their access, and called by the frame loop in Engine.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() where T : Component => gameObject.GetComponents<T>();
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);

		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;
		public Animation animation => gameObject.animation;
		public GUITexture guiTexture => gameObject.guiTexture;
		public GUIText guiText => gameObject.guiText;
		public Light light => gameObject.light;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}
}

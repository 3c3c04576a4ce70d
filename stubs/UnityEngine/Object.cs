// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour): the engine can't be had here, so this plain version lets the game's
// own code run. The frame loop that drives it is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode () { return base.GetHashCode (); }

		internal Object CloneFields () { return (Object)MemberwiseClone (); }

		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Clone (original); }

		/// <summary>
		/// The rotation is ignored here, unlike Unity, which applies it to the copy.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Engine.Clone (original);
			Engine.OwnerOf (copy).transform.position = position;
			return copy;
		}

		public static void DontDestroyOnLoad (Object target) { Engine.OwnerOf (target).transform.root.gameObject.kept = true; }

		public static void Destroy (Object obj) { Engine.Destroy (obj); }

		public static Object FindObjectOfType (Type type) { return Engine.Components ().FirstOrDefault (type.IsInstanceOfType); }

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept, isPrefab, active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			// Every object gets a RectTransform here, unlike Unity, which gives a plain Transform
			// unless UI needs one.
			transform = new RectTransform { owner = this };
			Engine.Register (this);
			foreach (var type in components)
				AddComponent (type);
		}

		public T GetComponent<T> () where T : class { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes (typeof(RequireComponent), true))
				if (!components.Any (require.type.IsInstanceOfType))
					AddComponent (require.type);
			var component = (Component)Activator.CreateInstance (type);
			component.owner = this;
			components.Add (component);
			if (Engine.IsLive (this) && activeInHierarchy)
				Engine.Wake (component);
			return component;
		}

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (Engine.IsLive (this) && was != activeInHierarchy)
				Engine.Activate (this, value);
		}

		public void SendMessage (string methodName, object value = null)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour> ().ToList ())
				Engine.Call (behaviour, methodName, value);
		}

		// A name, or a "parent/child" path, among active objects.
		public static GameObject Find (string name)
		{
			var parts = name.Split ('/');
			return Engine.Objects ().FirstOrDefault (go => {
				var t = go.transform;
				for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
					if (t == null || t.gameObject.name != parts[i])
						return false;
				return true;
			});
		}

		/// <summary>
		/// Gives null for an undefined tag here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.Objects ().FirstOrDefault (go => go.tag == tag); }
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, started;
		public GameObject gameObject { get { return owner; } }
		public virtual Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
	}

	public class Transform : Component
	{
		private Vector3 local;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public override Transform transform { get { return this; } }
		public Transform root { get { return parent == null ? this : parent.root; } }

		public Vector3 localPosition { get { return local; } set { local = value; } }

		public Vector3 position {
			// Only offsets add up here, unlike Unity, which also applies parent rotation and
			// scale.
			get { return parent == null ? local : parent.position + local; }
			set { local = parent == null ? value : value - parent.position; }
		}

		// Setting the parent keeps the world position, as in Unity.
		public Transform parent {
			get { return parentTransform; }
			set {
				var world = position;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				position = world;
			}
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component
	{
		public static void print (object message) { Debug.Log (message); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }

		public void Invoke (string methodName, float time) { Engine.Invoke (this, methodName, time); }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal Func<bool> waitUntil;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForFixedUpdate : YieldInstruction { }

	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object
	{
		internal float length = 0.2f;
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent (Type type) { this.type = type; }
	}
}

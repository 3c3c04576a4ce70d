// Stand-in for Unity's built-in components: camera and 3D raycast, 2D physics shapes and bodies,
// audio (a clip plays for its length), the animator (keeps the values set) and the sprite renderer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Component
	{
		public static Camera main { get { return Object.FindObjectOfType<Camera> (); } }

		/// <summary>The ray's origin is the point as fractions of the screen.</summary>
		public Ray ScreenPointToRay (Vector3 position) { return new Ray (new Vector3 (position.x / Screen.width, position.y / Screen.height, 0), Vector3.one); }
	}

	/// <summary>A 3D collider; center and size are fractions of the screen that the camera sees.</summary>
	public class BoxCollider : Component
	{
		public Vector3 center, size;
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			var hit = Engine.Components ().OfType<BoxCollider> ().FirstOrDefault (c =>
				Math.Abs (ray.origin.x - c.center.x) <= c.size.x / 2 && Math.Abs (ray.origin.y - c.center.y) <= c.size.y / 2);
			hitInfo = new RaycastHit { transform = hit == null ? null : hit.transform };
			return hit != null;
		}
	}

	public class Collider2D : Component
	{
		internal virtual float Radius { get { return -1f; } }

		/// <summary>Whether this shape, moved to position, overlaps the other (touching is not overlapping).</summary>
		internal bool Overlaps (Vector3 position, Collider2D other)
		{
			var at = other.transform.position;
			float dx = Math.Abs (position.x - at.x), dy = Math.Abs (position.y - at.y), r = Radius, q = other.Radius;
			const float eps = 1e-3f;
			if (r >= 0 && q >= 0)
				return dx * dx + dy * dy < (r + q - eps) * (r + q - eps);
			if (r < 0 && q < 0)
				return dx < 1 - eps && dy < 1 - eps;
			float radius = Math.Max (r, q);
			float ox = Math.Max (dx - 0.5f, 0), oy = Math.Max (dy - 0.5f, 0);
			return ox * ox + oy * oy < (radius - eps) * (radius - eps);
		}
	}

	/// <summary>A box of size 1.</summary>
	public class BoxCollider2D : Collider2D { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public class AudioSource : Component
	{
		private float endTime = -1f;
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get { return clip != null && Engine.Time < endTime; } }
		public void Play () { endTime = clip == null ? -1f : Engine.Time + clip.length; }
		public void Pause () { endTime = -1f; }
	}

	public class Animator : Component
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public float speed = 1f;
		public void SetBool (string name, bool value) { values[name] = value; }
		public void SetTrigger (string name) { values[name] = true; }
		public void SetInteger (string name, int value) { values[name] = value; }
		public bool GetBool (string name) { object v; return values.TryGetValue (name, out v) && (bool)v; }
		public int GetInteger (string name) { object v; return values.TryGetValue (name, out v) ? (int)v : 0; }
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		private List<UnityAction> listeners = new List<UnityAction> ();
		public void AddListener (UnityAction call) { listeners.Add (call); }
		public void RemoveListener (UnityAction call) { listeners.Remove (call); }

		public void Invoke ()
		{
			foreach (var call in listeners.ToList ())
				call ();
		}

		internal UnityEvent Copy ()
		{
			var copy = (UnityEvent)MemberwiseClone ();
			copy.listeners = listeners.ToList ();
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public float lineSpacing = 1f;
		public TextGenerator cachedTextGeneratorForLayout { get { return new TextGenerator { lineCount = string.IsNullOrEmpty (text) ? 0 : text.Split ('\n').Length }; } }
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class Slider : MonoBehaviour
	{
		public float maxValue = 1f;
		public float value;
	}
}

namespace UnityEngine
{
	public class TextGenerator
	{
		public int lineCount { get; internal set; }
	}
}

// Stand-in for the Unity engine's components: plain holders of the state that the game's scripts
// set and read. Nothing is drawn, played or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Camera.main is the camera of the object tagged MainCamera.</summary>
	public class Camera : Behaviour
	{
		public float farClipPlane = 1000;
		public static Camera main { get { return GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> (); } }
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public float volume = 1;
		public bool isPlaying;
		public void Play () { isPlaying = true; }
	}

	public class AudioListener : Behaviour { }

	public class AnimationClip : Object
	{
		public bool legacy;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip = new AnimationClip ();
		public bool isPlaying;
		public void Play () { isPlaying = true; }
		public void Play (string animation) { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		/// <summary>The last trigger set.</summary>
		public string trigger;
		public void SetTrigger (string name) { trigger = name; }
	}

	/// <summary>Colours by name; color is the one named _Color.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> ();
		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }
		public Color GetColor (string name) { return colors.TryGetValue (name, out Color c) ? c : new Color (); }
		public void SetColor (string name, Color value) { colors[name] = value; }
	}

	public class MeshRenderer : Component
	{
		public Material material = new Material ();
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color;
		public int fontSize;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
	}

	public class Sprite : Object { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public Color color;
		public int fontSize;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

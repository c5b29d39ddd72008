// Stand-in for the rendering, text, GUI, particle, sound and animation parts of the Unity 3.x
// engine (not the engine itself): nothing is drawn, played or animated, but every value the game
// sets is kept so that it can be read back. Sounds write a log line; an animation clip (art that
// the repository lacks) ends at once: isPlaying is true only in the frame Play() was called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;

		public Material sharedMaterial { get { return shared; } set { shared = value; } }

		/// <summary>
		/// As in Unity: the first read makes this renderer its own copy of the shared material (a new
		/// one when there is none) and uses it from then on; a material it did not copy itself, even
		/// one assigned here, is copied again on the next read.
		/// </summary>
		public Material material
		{
			get
			{
				if (shared == null || shared.instanceOf != this)
				{
					shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material();
					shared.instanceOf = this;
				}
				return shared;
			}
			set { shared = value; }
		}

		public Material[] materials { get { return new Material[] { material }; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		internal Renderer instanceOf;
		Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get<Vector2>("_MainTex.scale", Vector2.one); } set { properties["_MainTex.scale"] = value; } }

		/// <summary>A colour never set reads as white, the tint of the game's shaders by default.</summary>
		public Color GetColor(string propertyName) { return Get<Color>(propertyName, Color.white); }
		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
		public Vector2 GetTextureOffset(string propertyName) { return Get<Vector2>(propertyName + ".offset", Vector2.zero); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { properties[propertyName + ".offset"] = offset; }
		public void SetVector(string propertyName, Vector4 vector) { properties[propertyName] = vector; }

		T Get<T>(string key, T defaultValue)
		{
			object value;
			return properties.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class AudioClip : Object
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];

		public int vertexCount { get { return vertices.Length; } }
	}

	public class MeshFilter : Component
	{
		Mesh meshValue;

		/// <summary>As in Unity, a filter with no mesh gets a new empty one when read.</summary>
		public Mesh mesh
		{
			get
			{
				if (meshValue == null)
					meshValue = new Mesh();
				return meshValue;
			}
			set { meshValue = value; }
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Font font;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public float characterSize = 1f;
	}

	public class Font : Object
	{
		public Material material;
	}

	public class GUIContent
	{
		public string text = string.Empty;
	}

	public class GUIStyle
	{
		public Font font;

		/// <summary>With no real glyphs, every character is 10 pixels wide and every line 20 high, whatever the font.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? string.Empty).Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Math.Max(longest, line.Length);
			return new Vector2(longest * 10, lines.Length * 20);
		}
	}

	public class GUILayoutOption
	{
	}

	public static class GUILayout
	{
		/// <summary>Nothing is drawn, so nothing is ever clicked.</summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public Vector3 rndVelocity;

		public void Emit(int count) { }
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		public void Play() { Debug.Log(Line(clip) + (loop ? " loop" : "")); }

		public void PlayOneShot(AudioClip clip) { Debug.Log(Line(clip)); }

		string Line(AudioClip c)
		{
			return "[audio] play " + (c != null ? c.name : "(no clip)") + " volume " + volume.ToString("0.###", CultureInfo.InvariantCulture);
		}
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public bool enabled;
		public float speed = 1f;
		public float time;
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		int playedFrame = -1;

		/// <summary>The clips are art the repository lacks: a Play() ends with the frame it was called in.</summary>
		public bool isPlaying { get { return playedFrame == Time.frameCount; } }

		public bool Play()
		{
			playedFrame = Time.frameCount;
			return true;
		}

		public void Stop() { playedFrame = -1; }

		public void Sample() { }

		/// <summary>A state is made the first time its name is asked for, and kept.</summary>
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name)
						return s;
				AnimationState state = new AnimationState();
				state.name = name;
				states.Add(state);
				return state;
			}
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}
}

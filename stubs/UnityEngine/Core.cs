// Stand-in for the core of the Unity 3.x engine (not the engine itself): the object model, the
// life cycle of scripts, Instantiate, scenes, Resources, PlayerPrefs, time, input, an orthographic
// camera and ray casts against box and sphere colliders. It holds only what the game calls, plus the
// few calls a host (the player, the tests, the game's start code) needs to drive it: Engine,
// Application.RegisterLevel, Resources.Prefab, Input.SetTouches/SetKeys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName ?? string.Empty; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !this; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : copy is Component ? ((Component)copy).transform : null;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				Engine.destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null)
				go.kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>The components of that type on active objects of the scene.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (go && go.active)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && c)
							found.Add(c);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset, kept;
		bool activeSelf = true;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.assetDepth > 0;
			if (!isAsset)
				Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value)
					return;
				activeSelf = value;
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || isAsset || !mb)
						continue;
					if (value && Engine.deferDepth > 0)
						Engine.deferred.Add(mb);
					else if (value)
						Engine.Wake(mb);
					else if (mb.awoken && mb.enabled)
						Engine.Call(mb, "OnDisable");
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform)
				child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string t) { return AddComponent(Engine.FindType(t)); }

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !isAsset)
			{
				Engine.behaviours.Add(mb);
				if (Engine.deferDepth > 0)
					Engine.deferred.Add(mb);
				else if (activeSelf)
					Engine.Wake(mb);
			}
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && c)
					return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeSelf)
				return;
			foreach (Component c in components)
				if (c is T && c)
					found.Add((T)c);
			foreach (Transform child in transform)
				child.gameObject.Collect(found, includeInactive);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		/// <summary>An active object by name, or by a path "root/child/..." from a root object.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new char[] { '/' }, 2);
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go || !go.active || go.name != parts[0])
					continue;
				if (parts.Length == 1)
					return go;
				if (go.transform.parent != null)
					continue;
				Transform t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.active)
					return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && gameObject.active)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 s = parentTransform.lossyScale;
				localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		/// <summary>
		/// Always gives the identity matrix in this stub, whatever the position, rotation or scale,
		/// unlike Unity, which builds it from the transform and its parents.
		/// </summary>
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.identity; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>A child by name, or by a path "a/b/c" through the children (inactive ones too).</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child && child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	/// <summary>Runs the frames: the host calls RunFrame once a frame.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		internal static List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		internal static int assetDepth, deferDepth;
		/// <summary>Exceptions thrown by the game's scripts; the frame goes on, as in Unity.</summary>
		public static List<Exception> exceptions = new List<Exception>();
		public static bool quit;
		static List<KeyValuePair<float, Action>> later = new List<KeyValuePair<float, Action>>();
		static float fixedTime;

		/// <summary>Runs in the first frame that many seconds on: a device's answers (a store's) come that way.</summary>
		public static void Later(float seconds, Action action) { later.Add(new KeyValuePair<float, Action>(Time.time + seconds, action)); }

		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			foreach (MonoBehaviour mb in Live())
				if (!mb.started)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			foreach (KeyValuePair<float, Action> answer in later.ToArray())
				if (answer.Key <= Time.time)
				{
					later.Remove(answer);
					answer.Value();
				}
			// FixedUpdate runs once for each fixedDeltaTime that has passed, as in Unity.
			for (; fixedTime + Time.fixedDeltaTime <= Time.time; fixedTime += Time.fixedDeltaTime)
				foreach (MonoBehaviour mb in Live())
					if (mb.started)
						Call(mb, "FixedUpdate");
			foreach (string phase in new string[] { "Update", "LateUpdate" })
				foreach (MonoBehaviour mb in Live())
					if (mb.started)
						Call(mb, phase);
			List<Object> due = new List<Object>();
			foreach (KeyValuePair<float, Object> d in destroyQueue.ToArray())
				if (d.Key <= Time.time)
				{
					destroyQueue.Remove(d);
					due.Add(d.Value);
				}
			foreach (Object o in due)
				DestroyNow(o);
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(o => o.destroyed);
			Application.LoadPending();
			Input.EndFrame();
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb && mb.awoken && mb.enabled && mb.gameObject.active)
					live.Add(mb);
			return live;
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb && mb.enabled && mb.gameObject.active)
				Call(mb, "OnEnable");
		}

		internal static void Flush()
		{
			if (deferDepth > 0)
				return;
			MonoBehaviour[] list = deferred.ToArray();
			deferred.Clear();
			foreach (MonoBehaviour mb in list)
				if (mb && mb.gameObject.active && !mb.awoken)
					Wake(mb);
		}

		static Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		internal static void Call(MonoBehaviour mb, string method)
		{
			MethodInfo m;
			if (!methodCache.TryGetValue((mb.GetType(), method), out m))
			{
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methodCache[(mb.GetType(), method)] = m;
			}
			if (m == null)
				return;
			try
			{
				m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException);
				Debug.LogError(mb.GetType().Name + "." + method + ": " + e.InnerException);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (!o)
				return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = o as Component;
				if (c != null)
				{
					Disable(c as MonoBehaviour);
					c.gameObject.components.Remove(c);
				}
				o.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				Disable(c as MonoBehaviour);
				c.destroyed = true;
			}
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb == null || !mb.awoken)
				return;
			if (mb.enabled && mb.gameObject.active)
				Call(mb, "OnDisable");
			Call(mb, "OnDestroy");
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null)
					return t;
			}
			throw new ArgumentException("no component type " + name);
		}

		/// <summary>Builds objects that are assets: not in the scene, with no life cycle.</summary>
		internal static GameObject BuildAsset(Func<GameObject> build)
		{
			assetDepth++;
			try { return build(); }
			finally { assetDepth--; }
		}

		/// <summary>Runs code whose new scripts wake together at its end, as a scene or a prefab does.</summary>
		internal static void Deferred(Action build)
		{
			deferDepth++;
			try { build(); }
			catch (Exception e)
			{
				exceptions.Add(e);
				Debug.LogError(e.ToString());
			}
			finally
			{
				deferDepth--;
			}
			Flush();
		}

		// ---------------- Instantiate: a deep copy, references inside the copy point at the copy.

		internal static Object Clone(Object original)
		{
			GameObject sourceRoot = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (sourceRoot == null)
			{
				ConstructorInfo copyCtor = original.GetType().GetConstructor(new Type[] { original.GetType() });
				Object copy = copyCtor != null ? (Object)copyCtor.Invoke(new object[] { original }) : (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name;
				copy.destroyed = false;
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new IdentityComparer());
			GameObject rootCopy = null;
			Deferred(delegate
			{
				rootCopy = CopyTree(sourceRoot, null, map);
				rootCopy.name = sourceRoot.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
			});
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.parent = parent;
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && c)
					map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && !engineType) || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					object value;
					if (CopyValue(f.GetValue(source), map, out value))
						f.SetValue(target, value);
				}
			}
		}

		static bool CopyValue(object v, Dictionary<Object, Object> map, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType)
				return true;
			if (v is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)v, out mapped))
					copy = mapped;
				return true;
			}
			Type type = v.GetType();
			if (type.IsArray)
			{
				Array source = (Array)v;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object e;
					array.SetValue(CopyValue(source.GetValue(i), map, out e) ? e : source.GetValue(i), i);
				}
				copy = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
				{
					object e;
					list.Add(CopyValue(item, map, out e) ? e : item);
				}
				copy = list;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
			{
				ConstructorInfo ctor = type.GetConstructor(Type.EmptyTypes);
				copy = ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, copy, map);
				return true;
			}
			return false;
		}

		class IdentityComparer : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		static List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static int pendingLevel = -1;
		static string dataPath;

		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; }
		/// <summary>The game is the Android build: the back key is Escape.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Where saves go: the folder PERSISTENT_DATA_PATH names, else one under the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(dataPath))
						dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-saves");
					Directory.CreateDirectory(dataPath);
				}
				return dataPath;
			}
			set { dataPath = value; Directory.CreateDirectory(value); }
		}

		/// <summary>The game's list of levels, in build order.</summary>
		public static void RegisterLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void LoadLevel(string name)
		{
			int index = levels.FindIndex(l => l.Key == name);
			if (index < 0)
				Debug.LogError("Level '" + name + "' is not in the list of levels");
			else
				pendingLevel = index;
		}

		public static void LoadLevel(int index) { pendingLevel = index; }

		internal static void LoadPending()
		{
			if (pendingLevel < 0)
				return;
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in Engine.objects.ToArray())
				if (go && !IsKept(go))
					Engine.DestroyNow(go);
			Engine.objects.RemoveAll(o => o.destroyed);
			Engine.behaviours.RemoveAll(b => b.destroyed);
			loadedLevel = index;
			loadedLevelName = levels[index].Key;
			Debug.Log("Loaded level " + loadedLevelName);
			Engine.Deferred(levels[index].Value);
		}

		static bool IsKept(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.gameObject.kept)
					return true;
			return false;
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Builds a prefab (an asset) and registers it under path; a null path keeps it unnamed.</summary>
		public static GameObject Prefab(string path, Func<GameObject> build)
		{
			GameObject prefab = Engine.BuildAsset(build);
			if (path != null)
				assets[path] = prefab;
			return prefab;
		}

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!assets.TryGetValue(path, out asset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				foreach (string ext in new string[] { ".txt", ".json", ".xml", ".bytes" })
					if (File.Exists(file + ext))
						asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
				if (asset != null)
					assets[path] = asset;
			}
			if (asset is GameObject && systemTypeInstance != null && systemTypeInstance != typeof(GameObject) && systemTypeInstance != typeof(Object))
				return ((GameObject)asset).GetComponent(systemTypeInstance);
			if (asset != null)
				return asset;
			if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance ?? typeof(Object)))
			{
				Debug.LogError("Resources.Load: no prefab " + path);
				return null;
			}
			// Art and sound the repository does not hold: a blank placeholder named after the path.
			if (systemTypeInstance == typeof(AudioClip) || (systemTypeInstance == null && (path.Contains("Audio") || path.Contains("Sound"))))
				return new AudioClip { name = path };
			if (systemTypeInstance == typeof(TextAsset))
				return null;
			// Every other missing path yields a 1x1 blank texture here, whatever type was asked
			// for, while Unity returns null when nothing is stored at that path.
			return new Texture2D(1, 1) { name = path };
		}

		/// <summary>
		/// Empty in this stub: nothing is freed and loaded assets stay cached in the dictionary,
		/// whereas Unity unloads assets that nothing references any longer.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values()
		{
			if (values == null || loadedFrom != FilePath)
			{
				values = new Dictionary<string, string>();
				loadedFrom = FilePath;
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom))
					{
						int eq = line.IndexOf('=');
						if (eq > 0)
							values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
			}
			return values;
		}

		static void Set(string key, string value)
		{
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values)
				lines.Add(kv.Key + "=" + kv.Value);
			// The whole file is rewritten on every set call, so values are on disk at once; Unity
			// holds them in memory and writes them only on PlayerPrefs.Save or when the
			// application quits.
			File.WriteAllLines(loadedFrom, lines);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Values().TryGetValue(key, out v) ? int.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			return Values().TryGetValue(key, out v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 seconds with no setter in this stub, while in Unity 0.02 is only the
		/// default and scripts or the project settings may change it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) : this()
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}

		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public TouchPhase phase { get; private set; }
	}

	public enum KeyCode { None, Escape, A, I, O, P, Q, X, Z }

	public static class Input
	{
		static Touch[] touches = new Touch[0];
		static List<KeyCode> held = new List<KeyCode>(), released = new List<KeyCode>();

		/// <summary>The touches of the next frame (the host's part).</summary>
		public static void SetTouches(params Touch[] next) { touches = next; }

		/// <summary>Keys held down in the next frame; they are up in the frame after.</summary>
		public static void SetKeys(params KeyCode[] keys) { held = new List<KeyCode>(keys); }

		internal static void EndFrame()
		{
			touches = new Touch[0];
			released = held;
			held = new List<KeyCode>();
		}

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes that no window or device updates, unlike Unity, which reports the current
		/// resolution; screen-to-world conversions and touch positions all depend on these two
		/// values.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the host may point it elsewhere.</summary>
		public static TextWriter output = Console.Error;

		public static void Log(object message) { output.WriteLine(message); }
		public static void LogWarning(object message) { output.WriteLine("Warning: " + message); }
		public static void LogError(object message) { output.WriteLine("Error: " + message); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int seed { set { random = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float value { get { return (float)random.NextDouble(); } }
	}

	public class iPhoneKeyboard
	{
		/// <summary>The keyboard opened last: the host types into it.</summary>
		public static iPhoneKeyboard current;
		public string text = string.Empty;
		public bool active;

		public static iPhoneKeyboard Open(string text)
		{
			current = new iPhoneKeyboard { text = text, active = true };
			return current;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float farClipPlane = 1000f;

		/// <summary>
		/// Returns the first enabled Camera on any active object, in scene order, with no regard to
		/// tags, whereas Unity returns the enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go && go.active)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		/// <summary>
		/// Every camera is handled as orthographic here, with orthographicSize as half the view
		/// height and z taken as the offset along the camera's forward axis; Unity projects through
		/// a perspective frustum for a camera that is not orthographic.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 offset = new Vector3((position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, (position.y / Screen.height - 0.5f) * 2f * orthographicSize, position.z);
			return transform.position + transform.rotation * offset;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * Vector3.forward);
		}
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) : this()
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 origin { get; private set; }
		public Vector3 direction { get; private set; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;

		/// <summary>The distance along the ray to this collider, or -1 where the ray misses it.</summary>
		internal virtual float Intersect(Ray ray) { return -1f; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override float Intersect(Ray ray)
		{
			// The box is laid along the world axes, so the transform's rotation never turns it,
			// while Unity's BoxCollider turns with its transform; only the centre point and the
			// scale follow the transform here.
			Vector3 c = transform.TransformPoint(center), s = transform.lossyScale, half = new Vector3(Math.Abs(s.x * size.x) / 2, Math.Abs(s.y * size.y) / 2, Math.Abs(s.z * size.z) / 2);
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { c.x - half.x, c.y - half.y, c.z - half.z }, max = { c.x + half.x, c.y + half.y, c.z + half.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-6f)
				{
					if (o[i] < min[i] || o[i] > max[i])
						return -1f;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0f ? near : -1f;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override float Intersect(Ray ray)
		{
			Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), disc = b * b - (Vector3.Dot(oc, oc) - r * r);
			if (disc < 0f)
				return -1f;
			float t = -b - (float)Math.Sqrt(disc);
			return t >= 0f ? t : -1f;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, ~(1 << 2)); }

		/// <summary>The nearest enabled collider of an active object on the mask's layers.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in Engine.objects)
			{
				if (!go || !go.active || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled)
						continue;
					float t = col.Intersect(ray);
					if (t >= 0f && t <= distance && t < best)
					{
						best = t;
						hitInfo = new RaycastHit { point = ray.GetPoint(t), collider = col };
					}
				}
			}
			return hitInfo.collider != null;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class WaitForSeconds
	{
		/// <summary>
		/// The seconds argument is dropped and nothing in this stub waits on the object, while
		/// Unity suspends a coroutine that yields it for that many seconds of game time.
		/// </summary>
		public WaitForSeconds(float seconds) { }
	}
}

// Stand-in for the Unity engine: the player that runs the scripts' frames, and the engine's static
// services (time, input, application, log, screen, cursor, resources). A host (the example or a
// test) sets a world up, registers prefabs and scenes, and runs frames with a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Player
	{
		internal const string DontDestroyScene = "DontDestroyOnLoad";
		internal static readonly List<GameObject> world = new List<GameObject>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, int frame)> loads = new List<(string, LoadSceneMode, AsyncOperation, int)>();
		static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
		static int assetDepth;
		internal static string activeScene = "Start";
		internal static int frameCount;

		/// <summary>Seconds of game time per frame.</summary>
		public static float Step = 1f / 60f;

		/// <summary>Set once a script called Application.Quit.</summary>
		public static bool HasQuit { get; internal set; }

		/// <summary>Back to an empty world, for the next run in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject g in world.ToArray())
				DestroyNow(g);
			world.Clear();
			prefabs.Clear();
			scenes.Clear();
			loads.Clear();
			doomed.Clear();
			coroutines.Clear();
			keys.Clear();
			activeScene = "Start";
			frameCount = 0;
			Time.time = Time.deltaTime = Time.smoothDeltaTime = 0;
			Step = 1f / 60f;
			HasQuit = false;
		}

		/// <summary>Keeps what build makes as an asset that Instantiate copies and Resources.Load finds by name.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			assetDepth++;
			GameObject root;
			try
			{
				root = new GameObject(name);
				build(root);
			}
			finally
			{
				assetDepth--;
			}
			prefabs[name] = root;
			return root;
		}

		/// <summary>Registers a scene by name, as the build's scene list does; loading runs build.</summary>
		public static void AddScene(string name, Action build) => scenes[name] = build;

		/// <summary>Sets a script's serialized field by name, as the inspector does; others are refused.</summary>
		public static void SetSerializedField(Component component, string field, object value)
		{
			FieldInfo f = SerializedFields(component.GetType()).FirstOrDefault(x => x.Name == field);
			if (f == null)
				throw new ArgumentException(field + " is not a serialized field of " + component.GetType().Name, nameof(field));
			f.SetValue(component, value);
		}

		public static void Press(KeyCode key)
		{
			if (!keys.ContainsKey(key))
				keys[key] = frameCount + 1;
		}

		public static void Release(KeyCode key) => keys.Remove(key);

		/// <summary>Runs frames for that much game time, or until the demo quits.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Step); n > 0 && !HasQuit; n--)
				Frame();
		}

		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = Time.smoothDeltaTime = Step;
			Time.time += Step;
			foreach (AudioSource a in world.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<AudioSource>()).ToArray())
			{
				if (a.isPlaying)
					a.Advance(Step);
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started && Runs(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			Message("Update");
			LoadScenes();
			ResumeCoroutines();
			Message("LateUpdate");
			foreach (var d in doomed.ToArray())
			{
				if (d.time <= Time.time + 1e-4f)
				{
					doomed.Remove(d);
					DestroyNow(d.obj);
				}
			}
		}

		static MonoBehaviour[] Behaviours() => world.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

		static bool Runs(MonoBehaviour b) => b.awoken && !b.destroyed && !b.dying && b.enabled && b.gameObject.activeInHierarchy;

		static void Message(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && Runs(b))
					Send(b, message);
			}
		}

		// Messages are found by name, private or public, as the engine finds them.
		static void Send(MonoBehaviour b, string message)
		{
			var key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = m;
			}
			try
			{
				m?.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Register(GameObject g)
		{
			if (assetDepth > 0)
			{
				g.asset = true;
				return;
			}
			g.sceneName = activeScene;
			world.Add(g);
		}

		// Awake runs once, when the component is on an active object in the world.
		internal static void Awaken(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken && !c.gameObject.asset && c.gameObject.activeInHierarchy)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
		}

		internal static void Awaken(GameObject g)
		{
			if (g.asset || !g.activeInHierarchy)
				return;
			foreach (Component c in g.components.ToArray())
				Awaken(c);
			foreach (Transform child in g.transform.children.ToArray())
				Awaken(child.gameObject);
		}

		// The engine's serializer leaves no serialized array, list or string null.
		internal static void FillSerializedFields(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (f.GetValue(c) != null)
					continue;
				Type t = f.FieldType;
				if (t.IsArray)
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(t));
				else if (t == typeof(string))
					f.SetValue(c, "");
			}
		}

		// A script's public and [SerializeField] fields; every field of the engine's own types.
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField))))
						yield return f;
				}
			}
		}

		internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
		{
			if (original is Material m)
				return (T)(Object)new Material(m) { name = m.name + "(Clone)" };
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
				throw new ArgumentException("Instantiate copies materials, game objects and components", nameof(original));
			var map = new Dictionary<Object, Object>();
			assetDepth++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				foreach (var pair in map)
				{
					if (pair.Key is Component from && !(from is Transform))
					{
						foreach (FieldInfo f in SerializedFields(from.GetType()))
							f.SetValue(pair.Value, MapValue(f.GetValue(from), map));
					}
				}
			}
			finally
			{
				assetDepth--;
			}
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			if (assetDepth == 0)
			{
				foreach (Transform t in TreeOf(copy))
				{
					t.gameObject.asset = false;
					Register(t.gameObject);
				}
				Awaken(copy);
			}
			return (T)map[original];
		}

		static IEnumerable<Transform> TreeOf(GameObject g) =>
			new[] { g.transform }.Concat(g.transform.children.SelectMany(c => TreeOf(c.gameObject)));

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name);
			g.SetActiveQuietly(source.activeSelf);
			g.transform.Attach(parent);
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		// References into the copied hierarchy point at the copies; arrays and lists are copied.
		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out Object n) ? n : o;
				case Array a:
					Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
						copy.SetValue(MapValue(a.GetValue(i), map), i);
					return copy;
				case IList list when value.GetType().IsGenericType:
					IList l = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
						l.Add(MapValue(item, map));
					return l;
				default:
					return value;
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj is null || obj.destroyed)
				return;
			if (delay <= 0)
			{
				IEnumerable<Object> parts = obj is GameObject g ? TreeOf(g).SelectMany(t => t.gameObject.components) : new[] { obj };
				foreach (MonoBehaviour b in parts.OfType<MonoBehaviour>())
					b.dying = true;
			}
			doomed.Add((obj, Time.time + delay));
		}

		// Destroying a game object destroys its children and components; OnDestroy goes to each
		// script that had its Awake.
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray())
					DestroyNow(c);
				g.transform.Attach(null);
				world.Remove(g);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b && b.awoken)
					Send(b, "OnDestroy");
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll(r => r.owner == c);
			}
			obj.destroyed = true;
		}

		// Runs the coroutine up to its first yield at once.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Advance(c))
				coroutines.Add(c);
			return c;
		}

		static bool Advance(Coroutine c)
		{
			if (!c.routine.MoveNext())
				return false;
			c.resumeFrame = frameCount + 1;
			c.resumeTime = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			return true;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!coroutines.Contains(c) || c.owner.dying || frameCount < c.resumeFrame || Time.time + 1e-4f < c.resumeTime)
					continue;
				if (!Advance(c))
					coroutines.Remove(c);
			}
		}

		// A coroutine ends when its object goes inactive.
		internal static void StopInactiveCoroutines() => coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);

		internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			loads.Add((name, mode, op, frameCount));
			return op;
		}

		// A queued load runs on a following frame, after Update and before the coroutines resume;
		// the objects that a scene's builder makes belong to that scene.
		static void LoadScenes()
		{
			foreach (var load in loads.Where(l => l.frame < frameCount).ToArray())
			{
				loads.Remove(load);
				if (load.mode == LoadSceneMode.Single)
				{
					foreach (GameObject g in world.Where(g => g.transform.parent is null && g.scene != DontDestroyScene).ToArray())
						DestroyNow(g);
				}
				string active = activeScene;
				activeScene = load.name;
				try
				{
					scenes[load.name]();
				}
				finally
				{
					if (load.mode == LoadSceneMode.Additive)
						activeScene = active;
				}
				load.op.isDone = true;
			}
		}

		internal static GameObject Asset(string name) => prefabs.TryGetValue(name, out GameObject g) ? g : null;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
	}

	public enum KeyCode { A, D, F, G, Q, S, W, X, Z, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Escape }

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Player.keys.ContainsKey(key);

		// Only on the frame the key went down.
		public static bool GetKeyDown(KeyCode key) => Player.keys.TryGetValue(key, out int frame) && frame == Player.frameCount;
	}

	public static class Application
	{
		// Ends the player's run after this frame.
		public static void Quit() => Player.HasQuit = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}
}

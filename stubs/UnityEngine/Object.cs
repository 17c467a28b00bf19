// Stand-in for the Unity engine: objects, game objects, components and the transform tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		[NonSerialized] string objectName = "";
		// Set once the engine has destroyed the object: from then on it compares equal to null.
		[NonSerialized] internal bool destroyed;

		public virtual string name
		{
			get => objectName;
			set => objectName = value;
		}

		static bool IsNull(Object o) => o is null || o.destroyed;

		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o) || o is null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static T Instantiate<T>(T original) where T : Object => Player.Clone(original, null, Quaternion.identity);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Player.Clone(original, position, rotation);
		public static void Destroy(Object obj) => Player.Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Player.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target) =>
			((target as Component)?.gameObject ?? target as GameObject).transform.root.gameObject.sceneName = Player.DontDestroyScene;
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		// Assets (prefabs) live out of every scene: they get no messages and Find doesn't see them.
		[NonSerialized] internal bool asset;
		[NonSerialized] internal string sceneName;
		[NonSerialized] bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { owner = this };
			components.Add(transform);
			Player.Register(this);
		}

		public Transform transform { get; }

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		internal string scene => transform.root.gameObject.sceneName;

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			if (value)
				Player.Awaken(this);
			else
				Player.StopInactiveCoroutines();
		}

		internal void SetActiveQuietly(bool value) => active = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type0) is null)
					AddComponent(r.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			Player.FillSerializedFields(c);
			components.Add(c);
			Player.Awaken(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// Itself first, then its children depth first; inactive objects are passed over.
		internal IEnumerable<GameObject> ActiveTree()
		{
			if (!activeInHierarchy)
				yield break;
			yield return this;
			foreach (Transform child in transform.children.ToArray())
			{
				foreach (GameObject g in child.gameObject.ActiveTree())
					yield return g;
			}
		}

		public T[] GetComponentsInChildren<T>() => ActiveTree().SelectMany(g => g.components.OfType<T>()).ToArray();

		public T GetComponentInChildren<T>() => ActiveTree().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; !(t is null); t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default;
		}

		/// <summary>
		/// The name is compared whole in this stub, so a name with slashes finds nothing, whereas
		/// Unity reads it as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Player.world.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;

		public override string name
		{
			get => owner.name;
			set => owner.name = value;
		}

		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain flag in this stub: switching it sends no OnEnable or OnDisable, which Unity
		/// sends to scripts.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, dying;

		public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal float resumeTime;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		Quaternion rotationInParent = Quaternion.identity;
		// Kept unit length, as the engine keeps it, so that float error doesn't build up.
		public Quaternion localRotation { get => rotationInParent; set => rotationInParent = Quaternion.Normalize(value); }
		public Vector3 localScale { get; set; } = Vector3.one;

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				if (ReferenceEquals(value, parentTransform))
					return;
				Vector3 p = position;
				Quaternion q = rotation;
				Vector3 s = lossyScale;
				Attach(value);
				position = p;
				rotation = q;
				localScale = value is null ? s : Divide(s, value.lossyScale);
			}
		}

		internal void Attach(Transform newParent)
		{
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
		}

		static float Divide(float a, float b) => b == 0 ? 0 : a / b;
		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z));

		public Transform root => parentTransform is null ? this : parentTransform.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform is null ? r : parentTransform.TransformPoint(r);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(parentTransform is null))
				p = parentTransform.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		// In the object's own space.
		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public void LookAt(Transform target, Vector3 worldUp)
		{
			Vector3 d = target.position - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}

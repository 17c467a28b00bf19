// Stand-in for the Unity engine: the built-in components and assets that src/ uses (renderers,
// meshes, materials, camera, light, text, animator, particles, audio). Nothing is drawn or heard:
// each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public bool enableInstancing { get; set; }

		public Material(Shader shader)
		{
			name = "";
			SetColor("_Color", Color.white);
		}

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			enableInstancing = source.enableInstancing;
		}

		internal static readonly Material Default = new Material((Shader)null) { name = "Default-Material" };

		public Color color
		{
			get => GetColor("_Color");
			set => SetColor("_Color", value);
		}

		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
	}

	public class Mesh : Object
	{
		Vector3[] vertexList = new Vector3[0];
		int[] triangleList = new int[0];

		public Vector3[] vertices
		{
			get => (Vector3[])vertexList.Clone();
			set => vertexList = (Vector3[])value.Clone();
		}

		// Indices past the vertices are refused with an error, and the triangles stay as they were.
		public int[] triangles
		{
			get => (int[])triangleList.Clone();
			set
			{
				if (value.Length % 3 != 0 || value.Any(i => i < 0 || i >= vertexList.Length))
				{
					Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
					return;
				}
				triangleList = (int[])value.Clone();
			}
		}

		public Vector3[] normals { get; private set; } = new Vector3[0];

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vertexList.Length];
			for (int i = 0; i < triangleList.Length; i += 3)
			{
				int a = triangleList[i], b = triangleList[i + 1], c = triangleList[i + 2];
				Vector3 face = Vector3.Cross(vertexList[b] - vertexList[a], vertexList[c] - vertexList[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			normals = n.Select(v => v.normalized).ToArray();
		}
	}

	public class Renderer : Component
	{
		Material[] slots = { Material.Default };
		// Which slots hold this renderer's own copy; a copy of the object starts with none.
		[NonSerialized] bool[] own;

		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		bool[] Own => own ??= new bool[slots.Length];

		public Material sharedMaterial
		{
			get => slots.FirstOrDefault();
			set => sharedMaterials = new[] { value };
		}

		public Material[] sharedMaterials
		{
			get => (Material[])slots.Clone();
			set
			{
				slots = (Material[])value.Clone();
				own = null;
			}
		}

		// The first read makes this renderer's own copy and keeps it.
		public Material material
		{
			get => slots.Length == 0 ? null : Instance(0);
			set
			{
				if (slots.Length == 0)
					sharedMaterial = value;
				slots[0] = value;
				Own[0] = true;
			}
		}

		// A new array at each read, so writing into it changes nothing; assigning an array sets the
		// slots, as the material setter does.
		public Material[] materials
		{
			get => Enumerable.Range(0, slots.Length).Select(Instance).ToArray();
			set
			{
				sharedMaterials = value;
				own = Enumerable.Repeat(true, slots.Length).ToArray();
			}
		}

		Material Instance(int i)
		{
			if (!Own[i] && !(slots[i] is null))
				slots[i] = new Material(slots[i]) { name = slots[i].name + " (Instance)" };
			Own[i] = true;
			return slots[i];
		}

		internal virtual Mesh boundsMesh => null;

		// The world box of the renderer's mesh.
		public Bounds bounds
		{
			get
			{
				Vector3[] points = (boundsMesh?.vertices ?? new Vector3[0]).Select(transform.TransformPoint).ToArray();
				if (points.Length == 0)
					return new Bounds(transform.position, Vector3.zero);
				Vector3 min = new Vector3(points.Min(p => p.x), points.Min(p => p.y), points.Min(p => p.z));
				Vector3 max = new Vector3(points.Max(p => p.x), points.Max(p => p.y), points.Max(p => p.z));
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
		internal override Mesh boundsMesh => GetComponent<MeshFilter>()?.sharedMesh;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }

		internal override Mesh boundsMesh => sharedMesh;

		public void BakeMesh(Mesh mesh)
		{
			mesh.vertices = sharedMesh.vertices;
			mesh.triangles = sharedMesh.triangles;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }

		public Mesh sharedMesh
		{
			get => mesh;
			set => mesh = value;
		}
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;

		// The first enabled camera on an active object.
		public static Camera main => Player.world.Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
	}

	public class Animator : Behaviour
	{
		// Parameters are run-time state: a copy of the object starts without them.
		[NonSerialized] Dictionary<string, float> floats;
		[NonSerialized] Dictionary<string, bool> bools;

		Dictionary<string, float> Floats => floats ??= new Dictionary<string, float>();
		Dictionary<string, bool> Bools => bools ??= new Dictionary<string, bool>();

		public void SetFloat(string name, float value) => Floats[name] = value;
		public float GetFloat(string name) => Floats.TryGetValue(name, out float f) ? f : 0;
		public void SetBool(string name, bool value) => Bools[name] = value;
		public bool GetBool(string name) => Bools.TryGetValue(name, out bool b) && b;
		// A trigger is a bool that stays set until the state machine uses it.
		public void SetTrigger(string name) => Bools[name] = true;
	}

	public class ParticleSystem : Component
	{
		bool playing;
		Mesh shapeMesh;

		public bool isPlaying => playing;
		public void Play() => playing = true;
		public void Stop() => playing = false;

		public ShapeModule shape => new ShapeModule(this);

		public struct ShapeModule
		{
			readonly ParticleSystem system;

			internal ShapeModule(ParticleSystem system) { this.system = system; }

			// Writes through to the system.
			public Mesh mesh
			{
				get => system.shapeMesh;
				set => system.shapeMesh = value;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = lengthSamples / (float)frequency };
	}

	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying => playing;

		// Plays on from the current time.
		public void Play() => playing = !(clip is null);

		// The player moves a playing source on by each frame's step; it stops at the clip's end
		// unless it loops.
		internal void Advance(float step)
		{
			time += step;
			if (time < clip.length)
				return;
			if (loop && clip.length > 0)
				time %= clip.length;
			else
			{
				time = clip.length;
				playing = false;
			}
		}
	}
}

namespace UnityEngine.Playables
{
	public class PlayableDirector : Behaviour
	{
		public double time { get; set; }
	}
}

using System;
using UnityEngine;
using Xunit;

// The engine's world is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world holding DEMO_CONTROLLER, made from Resources as
/// DemoController.Instance() makes it, with the soundtrack (SoundController) under it.
/// </summary>
public abstract class DemoTest
{
	protected static AudioSource music => DemoController.Instance().MAIN_AUDIOSOURCE;

	protected DemoTest(float startAt = 0)
	{
		Player.Reset();
		UnityEngine.Random.InitState(7);
		Player.Prefab("DEMO_CONTROLLER", dc =>
		{
			GameObject m = Child(dc, "Music");
			m.AddComponent<AudioSource>();
			SoundController sc = m.AddComponent<SoundController>();
			sc.music = AudioClip.Create("music", 44100 * 300, 2, 44100, false);
			sc.startAtTimeStamp = startAt;
			dc.AddComponent<DemoController>();
		});
		DemoController.Instance();
	}

	protected static GameObject Child(GameObject parent, string name = "child")
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g;
	}

	/// <summary>A scene's root, inactive until the test has set its objects up (Awake runs then).</summary>
	protected static GameObject Root(float sceneStartTime = 0, string name = "Scene")
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		SceneStartTime sst = root.AddComponent<SceneStartTime>();
		sst.debugingScene = true;
		sst.sceneStartTime = sceneStartTime;
		return root;
	}

	protected static Material Mat(Color c, string name = "mat") => new Material(Shader.Find("Standard")) { name = name, color = c };

	protected static void Key(KeyCode key)
	{
		Player.Press(key);
		Player.Frame();
		Player.Release(key);
	}

	/// <summary>Runs frames until the soundtrack reaches time.</summary>
	protected void At(float time)
	{
		for (int n = 0; music.time < time - 1e-4f && n < 20000 && !Player.HasQuit; n++)
			Player.Frame();
	}

	protected static void Near(float expected, float actual, float tolerance = 1e-3f) =>
		Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected}, got {actual}");

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");

	protected static void Near(Color expected, Color actual, float tolerance = 1e-3f) =>
		Assert.True(Math.Abs(expected.r - actual.r) + Math.Abs(expected.g - actual.g) + Math.Abs(expected.b - actual.b) + Math.Abs(expected.a - actual.a) <= tolerance, $"expected {expected}, got {actual}");
}

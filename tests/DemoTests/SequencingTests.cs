/*
 * Checks the demo sequence as a whole. Program.Main is run with its console log captured.
 * DemoController loads scenes, shows each at its load time and quits at the end stamp. SceneLoader
 * replaces the scene while the controller survives. SceneStartTime reads its start from the scene
 * list, and SoundController and TimeStamp follow the soundtrack clock.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SequencingTests : DemoTest
{
	[Fact]
	public void TheStartRunsTheDemoThroughBothScenesAndQuits()
	{
		// Console output is redirected, and the finally block restores it even if Main throws, so
		// later tests still write to the real console.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Program.Main();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.True(Player.HasQuit);
		// The captured log must show the Runner scene, the Tunnel scene with its background and
		// ship position, and the quit time.
		Assert.Contains("[00:02:02] scene Runner", output.ToString());
		Assert.Contains("[00:10:00] scene Tunnel background (0.39, 0.39, 0.39) ship at (0.00, 0.00, 10.00)", output.ToString());
		Assert.Contains("quit at soundtrack time 16.0", output.ToString());
	}

	/// <summary>
	/// Builds a scene root while inactive, optionally with a Runner and an animated Body, then
	/// activates it so its components are enabled with every part in place.
	/// </summary>
	static GameObject SceneRoot(string name, bool withRunner)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		root.AddComponent<SceneStartTime>();
		if (withRunner)
		{
			Child(root, "Body").AddComponent<Animator>();
			root.AddComponent<Runner>();
		}
		root.SetActive(true);
		return root;
	}

	[Fact]
	public void DemoControllerFromTheStartSceneLoadsShowsSwitchesAndQuits()
	{
		Player.Reset();
		GameObject a = null, b = null;
		Player.AddScene("A", () => a = SceneRoot("A", true));
		Player.AddScene("B", () => b = SceneRoot("B", false));
		GameObject dc = new GameObject("DEMO_CONTROLLER");
		dc.SetActive(false);
		GameObject music = Child(dc, "Music");
		music.AddComponent<AudioSource>();
		// The clip is 60 s of stereo audio at 44100 Hz, long enough for the 5 s demo end.
		music.AddComponent<SoundController>().music = AudioClip.Create("m", 44100 * 60, 2, 44100, false);
		DemoController c = dc.AddComponent<DemoController>();
		c.loadedFromStartScene = true;
		c.scenesToLoad = new[] { "A", "B" };
		c.sceneLoadTime = new[] { 0f, 3f };
		c.endDemoOnTimeStamp = true;
		c.demoEndTimeStamp = 5;
		dc.SetActive(true);
		Player.Frame();
		// After the first frame both scenes exist but are hidden.
		Assert.False(a.activeSelf);
		Assert.False(b.activeSelf);
		Player.Run(0.1f);
		Assert.True(a.activeSelf);
		Assert.False(b.activeSelf);
		// B takes its start time, 3, from sceneLoadTime.
		Assert.Equal(3, b.GetComponent<SceneStartTime>().sceneStartTime);
		At(2.9f);
		Assert.True(a.activeSelf);
		At(3.05f);
		// At 3.05 scene A is hidden and scene B shown.
		Assert.False(a.activeSelf);
		Assert.True(b.activeSelf);
		At(4.9f);
		Assert.False(Player.HasQuit);
		At(6);
		Assert.True(Player.HasQuit);
		// The quit happens between 4.9 and 6, and the audio stops at the 5 s end stamp.
		Near(5, c.MAIN_AUDIOSOURCE.time, 0.02f);
	}

	[Fact]
	public void DemoControllerInstanceComesFromResourcesAndSurvivesSceneLoader()
	{
		DemoController controller = DemoController.Instance();
		GameObject old = Root();
		SceneLoader loader = old.AddComponent<SceneLoader>();
		loader.timeStampToLoadScene = 2;
		loader.sceneToLoad = "Next";
		old.SetActive(true);
		Player.AddScene("Next", () => new GameObject("Next"));
		At(1.9f);
		Assert.NotNull(old);
		At(2.1f);
		Player.Frame();
		// Once the loader's stamp has passed and a frame has run, the old scene is destroyed,
		// while Instance still returns the same controller and the music keeps playing.
		Assert.True(old == null);
		Assert.NotNull(GameObject.Find("Next"));
		Assert.Same(controller, DemoController.Instance());
		Assert.True(music.isPlaying);
		// Escape quits the demo.
		Player.Press(KeyCode.Escape);
		Player.Frame();
		Assert.True(Player.HasQuit);
	}

	[Fact]
	public void SceneStartTimeReadsTheSceneListUnlessDebugging()
	{
		// Entries have the form "name:start", so an object named Tunnel gets 12.5.
		DemoController.SCENE_LOAD = new[] { "Intro:0", "Tunnel:12.5" };
		GameObject tunnel = new GameObject("Tunnel");
		Assert.Equal(12.5f, tunnel.AddComponent<SceneStartTime>().sceneStartTime);
		GameObject debug = Root(3, "Tunnel");
		debug.SetActive(true);
		// A root built with its own start time keeps 3 even though its name is in the list.
		Assert.Equal(3, debug.GetComponent<SceneStartTime>().sceneStartTime);
	}
}

public class SoundtrackTests : DemoTest
{
	public SoundtrackTests() : base(20) { }

	[Fact]
	public void SoundControllerPlaysFromItsStampOnTheDemoStartEvent()
	{
		// The music only starts once the first frame has run.
		Assert.False(music.isPlaying);
		Player.Frame();
		Assert.True(music.isPlaying);
		At(21);
		Near(21, music.time, 0.02f);
	}

	[Fact]
	public void TimeStampShowsTheSoundtrackTime()
	{
		GameObject clock = Child(music.transform.root.gameObject, "Clock");
		clock.AddComponent<TextMesh>();
		clock.AddComponent<TimeStamp>();
		At(65.5f);
		// At 65.5 s the clock shows minutes 01 and seconds 05, with a last field starting with 5.
		Assert.Matches(@"^\[01:05:5\d\]$", clock.GetComponent<TextMesh>().text);
	}
}

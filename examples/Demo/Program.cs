// The start of the demo. It plays the engine's part and no more: it registers the DEMO_CONTROLLER
// prefab and the two scenes that the build's scene list would hold, loads the start scene (which
// holds DEMO_CONTROLLER) and runs the player until the demo quits, printing one line for each
// second of soundtrack time.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main()
	{
		Player.Reset();
		Player.Prefab("DEMO_CONTROLLER", dc =>
		{
			Child(dc, "Main Camera").AddComponent<Camera>();
			GameObject music = Child(dc, "Music");
			music.AddComponent<AudioSource>();
			// 44100 × 30 samples at 44100 Hz give the soundtrack a length of 30 seconds.
			music.AddComponent<SoundController>().music = AudioClip.Create("soundtrack", 44100 * 30, 2, 44100, false);
			GameObject clock = Child(dc, "Clock");
			clock.AddComponent<TextMesh>();
			clock.AddComponent<TimeStamp>();
			DemoController controller = dc.AddComponent<DemoController>();
			controller.loadedFromStartScene = true;
			controller.scenesToLoad = new[] { "Runner", "Tunnel" };
			controller.sceneLoadTime = new[] { 0f, 8f };
			controller.endDemoOnTimeStamp = true;
			controller.demoEndTimeStamp = 16;
		});
		// The copy made here is the object the loop below finds under the name
		// DEMO_CONTROLLER(Clone).
		Player.AddScene("Start", () => UnityEngine.Object.Instantiate(Resources.Load("DEMO_CONTROLLER")));
		// A scene's root takes the scene's name, and Line checks for an active object of that name
		// to tell which scene is showing.
		Player.AddScene("Runner", () => BuildScene("Runner", root =>
		{
			GameObject runner = Child(root, "Runner");
			Child(runner, "Body").AddComponent<Animator>();
			Runner r = runner.AddComponent<Runner>();
			r.timeStampToRun = 1;
			r.timeStampToSit = 6;
			r.stopTimeStamp = 7;
			r.headRigg = Child(runner, "Head").transform;
			CameraColorChanger fade = root.AddComponent<CameraColorChanger>();
			fade.colors = new[] { Color.black, new Color(0.1f, 0.2f, 0.6f) };
			fade.completeDuration = 5;
		}));
		Player.AddScene("Tunnel", () => BuildScene("Tunnel", root =>
		{
			MoveFromTo ship = Child(root, "Ship").AddComponent<MoveFromTo>();
			ship.useCameraAudioSource = true;
			ship.startAt = Vector3.zero;
			ship.endAt = new Vector3(0, 0, 50);
			ship.startTimeStamp = 1;
			ship.endTimeStamp = 6;
			CameraColorFlasher flash = root.AddComponent<CameraColorFlasher>();
			flash.colors = new[] { Color.black, Color.white };
			flash.intencity = 0.3f;
			flash.completeDuration = 4;
		}));

		SceneManager.LoadScene("Start");
		// The soundtrack second at which the next status line is due; starting at 0 prints a line
		// on the first frame the music plays.
		float nextLine = 0;
		GameObject controllerObject = null;
		AudioSource soundtrack = null;
		while (!Player.HasQuit)
		{
			Player.Frame();
			// The controller's copy exists only once the Start scene is built, so the search
			// repeats each frame while no AudioSource has been found, and again if that source is
			// destroyed, since a destroyed object compares equal to null.
			if (soundtrack == null)
			{
				controllerObject = GameObject.Find("DEMO_CONTROLLER(Clone)");
				soundtrack = controllerObject?.GetComponentInChildren<AudioSource>();
			}
			// At most one line prints per frame: if a frame carries the music past several whole
			// seconds, nextLine falls behind and the following frames print the missed lines one
			// at a time; nothing prints while the source is stopped.
			if (soundtrack != null && soundtrack.isPlaying && soundtrack.time >= nextLine)
			{
				nextLine += 1;
				Console.WriteLine(Line(controllerObject));
			}
		}
		Console.WriteLine("The demo quit at soundtrack time " + DemoController.Instance().MAIN_AUDIOSOURCE.time.ToString("F2", CultureInfo.InvariantCulture));
	}

	static string Line(GameObject controllerObject)
	{
		// The Clock child holds the only TextMesh under the controller, so this is the clock's
		// text.
		string text = controllerObject.GetComponentInChildren<TextMesh>().text;
		Color bg = Camera.main.backgroundColor;
		GameObject runner = GameObject.Find("Runner");
		GameObject ship = GameObject.Find("Ship");
		// Runner is checked first, the Tunnel scene is recognised by its root's name, and "-"
		// means neither scene has active objects.
		string scene = runner != null ? "Runner" : GameObject.Find("Tunnel") != null ? "Tunnel" : "-";
		// With neither object found, the last field is empty.
		string moved = runner != null ? "runner at " + runner.transform.GetChild(0).position
			: ship != null ? "ship at " + ship.transform.localPosition : "";
		// Invariant culture keeps dots as decimal points, and {1,-6} left-aligns the scene name in
		// six characters, so "-" gets five trailing spaces and the colour columns line up.
		return string.Format(CultureInfo.InvariantCulture, "{0} scene {1,-6} background ({2:F2}, {3:F2}, {4:F2}) {5}",
			text, scene, bg.r, bg.g, bg.b, moved);
	}

	// A scene's root is named after the scene and carries SceneStartTime; its objects wake up
	// together once the scene is built.
	static void BuildScene(string name, Action<GameObject> build)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		root.AddComponent<SceneStartTime>();
		build(root);
		root.SetActive(true);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject g = new GameObject(name);
		// The parent setter keeps the child's world position, rotation and scale, so under a moved
		// or scaled parent the child's local values come out as the ones that undo the parent's.
		g.transform.parent = parent.transform;
		return g;
	}
}

/*
 * Checks the camera scripts under the stub player: each test builds a camera and a script, mostly
 * under an inactive Root so that Awake runs on SetActive(true). It then runs frames with
 * Player.Run (1/60 s steps), Player.Frame or At (until the soundtrack reaches a time) and asserts
 * on camera state. Stamps add to the Root's scene start, and a finished script is expected to be
 * gone from its object.
 */
using UnityEngine;
using Xunit;

public class CameraTests : DemoTest
{
	[Fact]
	public void CameraColorChangerFadesWhenTheDemoStartEventComes()
	{
		GameObject root = Root();
		Camera cam = root.AddComponent<Camera>();
		CameraColorChanger c = root.AddComponent<CameraColorChanger>();
		c.onDemoStart = true;
		c.colors = new[] { Color.red, Color.blue };
		c.completeDuration = 1;
		root.SetActive(true);
		Color before = cam.backgroundColor;
		// 30 frames put time at 0.5, half of completeDuration, so the colour should be near the
		// red–blue midpoint.
		Player.Run(0.5f);
		Near(Color.Lerp(Color.red, Color.blue, 0.5f), cam.backgroundColor, 0.1f);
		Player.Run(0.6f);
		Near(Color.blue, cam.backgroundColor);
		Assert.Null(root.GetComponent<CameraColorChanger>());
	}

	[Fact]
	public void CameraFlashRisesHoldsFallsAndRestoresWhenToggledOff()
	{
		GameObject root = Root();
		Camera cam = root.AddComponent<Camera>();
		Light light = Child(root, "light").AddComponent<Light>();
		light.intensity = 2;
		CameraFlash flash = root.AddComponent<CameraFlash>();
		flash.lightSources = new[] { light };
		root.SetActive(true);
		// One frame runs Start before FlashToggle is called.
		Player.Frame();
		flash.FlashToggle();
		Player.Run(0.1f);
		Assert.Equal(Color.white, cam.backgroundColor);
		Near(2, light.intensity);
		Player.Run(0.55f);
		Assert.InRange(cam.backgroundColor.r, 0.3f, 0.9f);
		Assert.InRange(light.intensity, 0.3f, 1.9f);
		Player.Run(0.5f);
		Assert.False(flash.flash);
		Assert.Equal(Color.black, cam.backgroundColor);
		// A second toggle within 0.1 s ends the flash early, and one frame later the background is
		// black.
		flash.FlashToggle();
		Player.Run(0.1f);
		flash.FlashToggle();
		Player.Frame();
		Assert.Equal(Color.black, cam.backgroundColor);
	}

	[Fact]
	public void CameraShakerShakesInThreePhasesAndReturns()
	{
		GameObject cam = new GameObject("cam");
		cam.transform.localPosition = new Vector3(1, 2, 3);
		CameraShaker shaker = cam.AddComponent<CameraShaker>();
		shaker.shakeStartDuration = shaker.shakeDuration = shaker.shakeEndDuration = 0.5f;
		Player.Frame();
		CameraShaker.instance.ShakeToggle();
		// Each phase is 0.5 s, so 0.7 s falls in the middle phase: the offset is above zero and at
		// most 1.
		Player.Run(0.7f);
		Vector3 offset = cam.transform.localPosition - new Vector3(1, 2, 3);
		Assert.InRange(offset.magnitude, 0.0001f, 1);
		Player.Run(1);
		Assert.False(shaker.shake);
		Assert.Equal(new Vector3(1, 2, 3), cam.transform.localPosition);
	}

	[Fact]
	public void CameraColorFlasherSwapsColoursForItsDuration()
	{
		Camera cam = new GameObject("cam").AddComponent<Camera>();
		CameraColorFlasher f = cam.gameObject.AddComponent<CameraColorFlasher>();
		f.colors = new[] { Color.black, Color.white };
		f.intencity = 0.5f;
		f.completeDuration = 2;
		// This camera object is active from creation, so no SetActive is needed; red stays low at
		// 0.45 s and high at 0.95 s.
		Player.Run(0.45f);
		Assert.InRange(cam.backgroundColor.r, 0, 0.15f);
		Player.Run(0.5f);
		Assert.InRange(cam.backgroundColor.r, 0.85f, 1);
		Player.Run(1.2f);
		Assert.Equal(Color.black, cam.backgroundColor);
		Assert.Null(cam.GetComponent<CameraColorFlasher>());
	}

	[Fact]
	public void OrtoSizeByListFollowsTheListAndEnds()
	{
		GameObject root = Root();
		Camera cam = root.AddComponent<Camera>();
		// targetCamera left empty: the main camera is used.
		OrtoSizeByList o = root.AddComponent<OrtoSizeByList>();
		o.ortoSizeList = new[] { 5f, 3f, 8f };
		o.timeStamps = new[] { 0f, 10f, 20f };
		root.SetActive(true);
		// The first size applies on activation, before any frame.
		Assert.Equal(5, cam.orthographicSize);
		// Halfway from stamp 0 (5) to stamp 10 (3): 5 + (3 - 5) * 0.5 = 4.
		At(5);
		Near(4, cam.orthographicSize, 0.01f);
		At(15);
		Near(5.5f, cam.orthographicSize, 0.01f);
		At(20.1f);
		Assert.Equal(8, cam.orthographicSize);
		Assert.Null(root.GetComponent<OrtoSizeByList>());
	}

	[Fact]
	public void OrtoSizeFromToGoesBetweenItsStamps()
	{
		GameObject root = Root();
		Camera cam = root.AddComponent<Camera>();
		OrtoSizeFromTo o = root.AddComponent<OrtoSizeFromTo>();
		o.useCameraAudioSource = true;
		o.asrc = music;
		o.startAt = 10;
		o.endAt = 20;
		o.startTimeStamp = 2;
		o.endTimeStamp = 6;
		root.SetActive(true);
		At(1);
		Assert.Equal(5, cam.orthographicSize);
		// Halfway from 2 to 6: 10 + 10 * 0.5 = 15.
		At(4);
		Near(15, cam.orthographicSize, 0.05f);
		At(7);
		Assert.Equal(20, cam.orthographicSize);
	}

	[Fact]
	public void PerspectiveSwitcherBlendsToPerspectiveAfterItsStampAndTheSceneOffset()
	{
		// A scene start of 2 plus startAtTimeStamp 1 puts the switch at soundtrack time 3.
		GameObject root = Root(2);
		Camera cam = Child(root, "cam").AddComponent<Camera>();
		PerspectiveSwitcher p = cam.gameObject.AddComponent<PerspectiveSwitcher>();
		p.startAtTimeStamp = 1;
		p.perspectivePosition = new Vector3(0, 0, -10);
		root.SetActive(true);
		// The aspect comes from the stub Screen, 1920 by 1080; the matrices use half-height 50,
		// clip planes 0.3 to 1000 and a 60° field of view.
		float aspect = 1920f / 1080f;
		Matrix4x4 ortho = Matrix4x4.Ortho(-50 * aspect, 50 * aspect, -50, 50, 0.3f, 1000);
		Matrix4x4 perspective = Matrix4x4.Perspective(60, aspect, 0.3f, 1000);
		At(2.9f);
		for (int i = 0; i < 16; i++)
			Near(ortho[i], cam.projectionMatrix[i]);
		// Just after the switch the camera sits at perspectivePosition; a second later the blend
		// is fully perspective.
		At(3.1f);
		Assert.Equal(p.perspectivePosition, cam.transform.localPosition);
		At(4.1f);
		for (int i = 0; i < 16; i++)
			Near(perspective[i], cam.projectionMatrix[i]);
	}

	[Fact]
	public void EnableDisableAtTimestampSwitchesTheCamera()
	{
		Camera cam = new GameObject("cam").AddComponent<Camera>();
		// Only the Camera is disabled, so the script on the same object still runs.
		cam.enabled = false;
		EnableDisableAtTimestamp e = cam.gameObject.AddComponent<EnableDisableAtTimestamp>();
		e.setEnableAt = 2;
		e.setDisableAt = 4;
		At(1.9f);
		Assert.False(cam.enabled);
		At(2.1f);
		Assert.True(cam.enabled);
		At(4.1f);
		Assert.False(cam.enabled);
	}
}

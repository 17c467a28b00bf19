/*
 * Checks the timeline signal handlers. Each handler is called directly and the effect is checked
 * on the camera flash, shaker, eye, jaw, look rig, letters, triangles, skulls, bone particles,
 * font rows and the fade that ends the demo. Some effects appear only after Player.Run or
 * Player.Frame, which is why the calls are followed by frame steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class TimelineTests : DemoTest
{
	[Fact]
	public void TimeLineControllerSignalsDriveFlashShakeEyesJawAndLook()
	{
		GameObject root = Root();
		GameObject rig = Child(root, "rig");
		LookTowards look = rig.AddComponent<LookTowards>();
		look.target = Child(root, "skull").transform;
		look.target.position = new Vector3(10, 0, 0);
		GameObject cam = Child(rig, "cam");
		cam.AddComponent<Camera>();
		CameraFlash flash = cam.AddComponent<CameraFlash>();
		CameraShaker shaker = cam.AddComponent<CameraShaker>();
		GameObject guy = Child(root, "guy");
		ScaryGuyController sgc = guy.AddComponent<ScaryGuyController>();
		ScaryGuyJaw jaw = Child(guy, "jaw").AddComponent<ScaryGuyJaw>();
		GameObject eye = Child(guy, "eye");
		eye.AddComponent<MeshRenderer>();
		EyeFlash eyeFlash = eye.AddComponent<EyeFlash>();
		// TimeLineController is given a PlayableDirector on the same object, whose time is checked
		// at the end.
		root.AddComponent<PlayableDirector>();
		TimeLineController tl = root.AddComponent<TimeLineController>();
		tl.startFromTimeStamp = 30;
		tl.scaryGuyController = sgc;
		root.SetActive(true);
		Player.Frame();
		tl.Flash();
		Assert.True(flash.flash);
		// A single Flash signal sets off both the camera flash and the shake.
		Assert.True(shaker.shake);
		tl.OpenJaw();
		Player.Run(0.6f);
		Assert.Equal(jaw.jawOpen, jaw.transform.localPosition);
		// Opening the jaw also sets the shake duration to 5.
		Assert.Equal(5, shaker.shakeDuration);
		tl.FlashSilhouette();
		Assert.Equal(Color.black, eye.GetComponent<Renderer>().material.color);
		tl.FlashToBlack();
		Assert.Equal(Color.black, flash.startColor);
		// FlashToBlack makes the flash start black and sets the eye to mid grey.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), eye.GetComponent<Renderer>().material.color);
		tl.FlashHardest();
		Assert.True(eyeFlash.flash);
		// FlashHardest sets off the eye flash with a duration of 15.
		Assert.Equal(15, eyeFlash.flashDuration);
		tl.LookTowardsSkull();
		Player.Frame();
		// After LookTowardsSkull and one frame, the rig faces the skull at x = 10.
		Near(Vector3.right, rig.transform.forward);
		Assert.Equal(0, root.GetComponent<PlayableDirector>().time);
		Player.Run(1.5f);
		// The director stays at 0 until 1.5 s later, when it jumps to startFromTimeStamp (30).
		Assert.Equal(30, root.GetComponent<PlayableDirector>().time);
	}

	[Fact]
	public void TimeLineControllerFCKSignalsDriveLettersTrianglesSkullsCameraBonesTextAndTheEnd()
	{
		GameObject root = Root();
		Camera cam = root.AddComponent<Camera>();
		// Each renderer gets its own material named after its object.
		GameObject NewWithRenderer(string name, GameObject parent)
		{
			GameObject g = Child(parent, name);
			g.AddComponent<MeshRenderer>().sharedMaterial = Mat(Color.white, name);
			return g;
		}
		GameObject triangles = Child(root, "triangles");
		GameObject triangle = NewWithRenderer("triangle", Child(triangles, "t"));
		GameObject heart = NewWithRenderer("heart", Child(triangles, "h"));
		ParticleSystem bones = Child(root, "bones").AddComponent<ParticleSystem>();
		FADE_TO_BLACK_AND_END end = NewWithRenderer("end", root).AddComponent<FADE_TO_BLACK_AND_END>();
		FCK_FONT font = Child(root, "font").AddComponent<FCK_FONT>();
		font.texts = new[] { "x" };
		TimeLineControllerFCK tl = root.AddComponent<TimeLineControllerFCK>();
		tl.cameraG = cam.gameObject;
		tl.fck = Child(root, "fck");
		tl.fck.transform.localRotation = Quaternion.Euler(0, 90, 0);
		tl.f = NewWithRenderer("f", tl.fck);
		tl.triangles = triangles;
		tl.skull1 = NewWithRenderer("skull1", root);
		tl.skull2 = NewWithRenderer("skull2", root);
		tl.endLeterF = NewWithRenderer("endF", root);
		tl.bones = bones;
		tl.explodeRedBones = bones;
		tl.ftbae = end;
		tl.fck_font = font;
		root.SetActive(true);
		Player.Frame();
		Assert.True(triangle.GetComponent<Renderer>().enabled);
		// At start the triangles are visible and the hearts hidden, and SetTrianglesToHearts swaps
		// them.
		Assert.False(heart.GetComponent<Renderer>().enabled);
		tl.SetTrianglesToHearts();
		Assert.False(triangle.GetComponent<Renderer>().enabled);
		Assert.True(heart.GetComponent<Renderer>().enabled);

		tl.FlashF();
		Player.Run(0.15f);
		Assert.Equal(new Vector3(1, 1, 1), tl.f.transform.localScale);
		Player.Run(0.2f);
		// By 0.35 s the flashing letter is back at scale one and has a copy of its material.
		Assert.Contains("(Clone)", tl.f.GetComponent<Renderer>().sharedMaterial.name);
		tl.FlashEndLetterF();
		Assert.NotNull(tl.endLeterF.GetComponent<ColorFlasher>());

		tl.FlashSkull1();
		tl.FlashSkull2();
		Player.Frame();
		Assert.Equal(Color.red, tl.skull1.GetComponent<Renderer>().material.color);
		Assert.Equal(Color.green, tl.skull2.GetComponent<Renderer>().material.color);
		tl.FlashCameraInSkullColor();
		Player.Run(0.2f);
		// After FlashSkull2 the camera background is half of the second skull's green.
		Assert.Equal(Color.green * 0.5f, cam.backgroundColor);

		tl.StartBones();
		Assert.True(bones.isPlaying);
		tl.StopBones();
		Assert.False(bones.isPlaying);
		tl.FlashCameraRed();
		// FlashCameraRed plays explodeRedBones, which here is the same system as bones.
		Assert.True(bones.isPlaying);

		tl.RotateFCKToX0();
		Player.Frame();
		// The letters swing from x = 180 back to their rotation.
		Near(Quaternion.Euler(180, 90, 0) * Vector3.forward, tl.fck.transform.forward);
		tl.ShowFCKFONTTEXT();
		// ShowFCKFONTTEXT shows the font's first row.
		Assert.True(font.transform.GetChild(0).gameObject.activeSelf);

		tl.FadeToBlackAndEndDemo();
		Player.Run(2);
		// The fade ends the demo within 2 s.
		Assert.True(Player.HasQuit);
	}
}

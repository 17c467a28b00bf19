/*
 * Checks the components that switch scenery on a schedule (showing and hiding children, destroying
 * objects, playing or stopping particle systems) and the components that drive characters.
 * Scheduled actions are checked just before and just after their stamp, usually ±0.1 s. The
 * character tests read Animator parameters and transforms, and ScaryGuyController is driven by key
 * presses through Key and Player.Press.
 */
using UnityEngine;
using Xunit;

public class SceneryTests : DemoTest
{
	[Fact]
	public void SetActiveAtTimeStampSwitchesChildrenOnAndOff()
	{
		GameObject g = new GameObject("g");
		GameObject child = Child(g);
		child.SetActive(false);
		SetActiveAtTimeStamp s = g.AddComponent<SetActiveAtTimeStamp>();
		s.setActiveTrueAt = 2;
		s.setActiveFalseAt = 4;
		// At 1.9, just before stamp 2, the child is still inactive. It is active by 2.1 and
		// inactive again after stamp 4.
		At(1.9f);
		Assert.False(child.activeSelf);
		At(2.1f);
		Assert.True(child.activeSelf);
		At(4.1f);
		Assert.False(child.activeSelf);
	}

	[Fact]
	public void ThroneShowsItsChildrenAtItsStamp()
	{
		music.gameObject.AddComponent<Camera>();
		GameObject throne = new GameObject("throne");
		GameObject child = Child(throne);
		child.SetActive(false);
		throne.AddComponent<Throne>().visibleOnTimeStamp = 3;
		At(2.9f);
		Assert.False(child.activeSelf);
		At(3.1f);
		Assert.True(child.activeSelf);
		// After showing its children the component removes itself.
		Assert.Null(throne.GetComponent<Throne>());
	}

	[Fact]
	public void RemoveAtTimeDestroysAfterSecondsOrAtItsStamp()
	{
		GameObject root = Root(10);
		GameObject bySeconds = Child(root);
		// seconds counts time from activation on the frame clock, while the stamp mode below uses
		// the soundtrack clock plus the root's start of 10.
		bySeconds.AddComponent<RemoveAtTime>().seconds = 1;
		GameObject byStamp = Child(root);
		RemoveAtTime r = byStamp.AddComponent<RemoveAtTime>();
		r.useTimeStamp = true;
		r.timeStamp = 2;
		root.SetActive(true);
		Player.Run(0.9f);
		Assert.True(bySeconds != null);
		Player.Run(0.2f);
		// Unity overloads == so that destroyed objects compare equal to null, which is why these
		// asserts use == rather than Assert.Null.
		Assert.True(bySeconds == null);
		At(11.9f);
		Assert.True(byStamp != null);
		At(12.1f);
		Assert.True(byStamp == null);
	}

	[Fact]
	public void PlayParticleAtPlaysTheChildSystemAtItsStamp()
	{
		GameObject root = Root(10);
		ParticleSystem ps = Child(root).AddComponent<ParticleSystem>();
		root.AddComponent<PlayParticleAt>().startTimeStamp = 2;
		root.SetActive(true);
		At(11.9f);
		Assert.False(ps.isPlaying);
		At(12.1f);
		// The child system starts between 11.9 and 12.1, around stamp 2 plus the start of 10.
		Assert.True(ps.isPlaying);
	}

	[Fact]
	public void StopParticlesAtStopsTheChildSystemAtItsStamp()
	{
		GameObject root = Root(10);
		ParticleSystem ps = Child(root).AddComponent<ParticleSystem>();
		ps.Play();
		root.AddComponent<StopParticlesAt>().endTimeStamp = 2;
		root.SetActive(true);
		At(11.9f);
		Assert.True(ps.isPlaying);
		At(12.1f);
		// The child system keeps playing until stamp 2 plus the start of 10.
		Assert.False(ps.isPlaying);
	}

	[Fact]
	public void EmitFromAnimatedMeshTakesTheBakedMeshEachFrame()
	{
		GameObject body = new GameObject("body");
		SkinnedMeshRenderer skin = body.AddComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right } };
		GameObject emitter = Child(body);
		ParticleSystem ps = emitter.AddComponent<ParticleSystem>();
		emitter.AddComponent<EmitFromAnimatedMesh>();
		Player.Frame();
		Assert.Equal(Vector3.up, ps.shape.mesh.vertices[1]);
		// Changing the skinned mesh after the first frame shows that the emitter shape is baked
		// again each frame rather than once.
		skin.sharedMesh.vertices = new[] { Vector3.zero, Vector3.forward, Vector3.right };
		Player.Frame();
		Assert.Equal(Vector3.forward, ps.shape.mesh.vertices[1]);
	}
}

public class CharacterTests : DemoTest
{
	[Fact]
	public void RunnerFollowsItsStampsAndEasesTheHeadWhenSitting()
	{
		GameObject root = Root();
		GameObject runner = Child(root, "runner");
		Animator anim = Child(runner, "body").AddComponent<Animator>();
		Runner r = runner.AddComponent<Runner>();
		r.timeStampToRun = 2;
		r.timeStampToSit = 4;
		r.stopTimeStamp = 5;
		r.headRigg = Child(runner, "head").transform;
		root.SetActive(true);
		At(1);
		// Before the run stamp the body's Animator holds the "lay" flag and the runner has not
		// moved.
		Assert.True(anim.GetBool("lay"));
		Near(0, runner.transform.position.z, 0.05f);
		At(3);
		Assert.True(anim.GetBool("run"));
		Assert.False(anim.GetBool("lay"));
		// One second after the run stamp the runner has covered about 2 units along z.
		Near(2, runner.transform.position.z, 0.1f);
		At(4.5f);
		Assert.True(anim.GetBool("sit"));
		Assert.False(anim.GetBool("run"));
		float z = runner.transform.position.z;
		// While sitting the head is pitched back by a small negative angle, which eulerAngles
		// reports between 300 and 359.5.
		Assert.InRange(r.headRigg.localRotation.eulerAngles.x, 300, 359.5f);
		At(5.1f);
		Assert.Equal(z, runner.transform.position.z);
		// After the stop stamp the position stays fixed and runspeed is 0.
		Assert.Equal(0, anim.GetFloat("runspeed"));
	}

	[Fact]
	public void MultiRunSetsRunSpeedAndRandomSizesAndSpins()
	{
		GameObject group = new GameObject("group");
		Animator a = Child(group).AddComponent<Animator>();
		Animator b = Child(group).AddComponent<Animator>();
		MultiRun m = group.AddComponent<MultiRun>();
		m.animationSpeed = 1.5f;
		m.direction = Vector3.up;
		m.rotationSpeed = 90;
		Player.Frame();
		foreach (Animator anim in new[] { a, b })
		{
			Assert.Equal(1.5f, anim.GetFloat("runspeed"));
			Vector3 s = anim.transform.localScale;
			Assert.Equal(s.x, s.z);
			// Each runner gets random sizes with x equal to z within 0.8..1.2, and y within
			// 0.9..1.1.
			Assert.InRange(s.x, 0.8f, 1.2f);
			Assert.InRange(s.y, 0.9f, 1.1f);
		}
		Player.Run(1);
		// 91.5° is 1 s at 90°/s plus 1.5° from the earlier frame.
		Near(91.5f, group.transform.rotation.eulerAngles.y, 0.5f);
	}

	[Fact]
	public void ScaryGuyControllerAnswersItsKeys()
	{
		GameObject cam = new GameObject("cam");
		cam.AddComponent<Camera>();
		CameraFlash flash = cam.AddComponent<CameraFlash>();
		CameraShaker shaker = cam.AddComponent<CameraShaker>();
		GameObject guy = new GameObject("guy");
		guy.SetActive(false);
		Animator anim = Child(guy).AddComponent<Animator>();
		ScaryGuyJaw jaw = Child(guy, "jaw").AddComponent<ScaryGuyJaw>();
		jaw.durationUntilClosed = 1.6f;
		GameObject eye = Child(guy, "eye");
		eye.AddComponent<MeshRenderer>();
		EyeFlash eyeFlash = eye.AddComponent<EyeFlash>();
		ScaryGuyController sgc = guy.AddComponent<ScaryGuyController>();
		sgc.vomitorium = Child(guy).AddComponent<ParticleSystem>();
		guy.SetActive(true);
		Player.Frame();
		Assert.Equal(Vector3.zero, jaw.transform.localPosition);
		Key(KeyCode.Alpha3);
		Assert.True(anim.GetBool("ani3"));
		Assert.False(anim.GetBool("ani1"));
		Key(KeyCode.A);
		Player.Run(0.6f);
		// A opens the jaw within 0.6 s, and S closes it again within 1.7 s, just past
		// durationUntilClosed (1.6).
		Assert.Equal(jaw.jawOpen, jaw.transform.localPosition);
		Key(KeyCode.S);
		Player.Run(1.7f);
		Assert.Equal(Vector3.zero, jaw.transform.localPosition);
		Key(KeyCode.D);
		Assert.True(sgc.vomitorium.isPlaying);
		Key(KeyCode.F);
		Assert.False(sgc.vomitorium.isPlaying);
		Key(KeyCode.G);
		Assert.True(shaker.shake);
		Key(KeyCode.Z);
		Assert.True(anim.GetBool("walkOn"));
		Key(KeyCode.W);
		Assert.True(flash.flash);
		Assert.True(eyeFlash.flash);
		// Q is pressed with Player.Press rather than sent with Key, and two frames pass before the
		// camera flash is off.
		Player.Press(KeyCode.Q);
		Player.Frame();
		Player.Frame();
		Assert.False(flash.flash);
	}
}

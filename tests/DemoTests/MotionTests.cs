/*
 * Checks the components that animate scale, rotation and position over time. Stamps are in
 * soundtrack seconds and shift by the start time given to Root, so stamp 2 under Root(10) falls at
 * 12. The asserts check values at chosen moments and, for most components, that the component
 * removes itself once it finishes. The first test also uses a WeakReference and forced collections
 * to show that a ScaleBackAndForth destroyed right after being enabled for the demo start can be
 * reclaimed.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class MotionTests : DemoTest
{
	[Fact]
	public void ScaleBackAndForthPulsesAndLeavesTheEventWhenDestroyed()
	{
		GameObject root = Root();
		ScaleBackAndForth s = root.AddComponent<ScaleBackAndForth>();
		s.scales = new[] { Vector3.one, Vector3.one * 2 };
		s.intencity = 0.5f;
		s.completeDuration = 2;
		root.SetActive(true);
		Player.Run(0.75f);
		// After 0.75 s, one and a half periods of 0.5, the scale is an eighth of the way to the
		// second scale. The lerped variant below reaches half way at the same moment, so the two
		// differ in their curve, not their timing.
		Near(Vector3.Lerp(Vector3.one, Vector3.one * 2, 0.125f), root.transform.localScale, 0.05f);
		Player.Run(1.5f);
		// Past completeDuration (2 s) the scale is back at the first entry and the component has
		// removed itself.
		Assert.Equal(Vector3.one, root.transform.localScale);
		Assert.Null(root.GetComponent<ScaleBackAndForth>());

		WeakReference destroyed = DestroyedOnDemoStartScaler();
		// The frame lets the deferred Destroy take effect. The double collection with finalizers
		// in between then reclaims the component if nothing else still refers to it.
		Player.Frame();
		GC.Collect();
		GC.WaitForPendingFinalizers();
		GC.Collect();
		Assert.False(destroyed.IsAlive);
	}

	/// <summary>
	/// NoInlining keeps the component in this method's frame, so no local in the caller keeps it
	/// alive during the collection.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	static WeakReference DestroyedOnDemoStartScaler()
	{
		GameObject g = new GameObject("pulse");
		g.SetActive(false);
		ScaleBackAndForth s = g.AddComponent<ScaleBackAndForth>();
		s.onDemoStart = true;
		g.SetActive(true);
		// The component is destroyed right after it is enabled, before any demo start is raised.
		UnityEngine.Object.Destroy(s);
		return new WeakReference(s);
	}

	[Fact]
	public void ScaleBackAndForthLerpedBlendsLinearlyAndEndsAfterItsDuration()
	{
		GameObject root = Root();
		ScaleBackAndForthLerped s = root.AddComponent<ScaleBackAndForthLerped>();
		s.scales = new[] { Vector3.one, Vector3.one * 2 };
		s.intencity = 0.5f;
		s.completeDuration = 2;
		root.SetActive(true);
		Player.Run(0.75f);
		Near(Vector3.Lerp(Vector3.one, Vector3.one * 2, 0.5f), root.transform.localScale, 0.1f);
		Player.Run(1.5f);
		Assert.Equal(Vector3.one, root.transform.localScale);
		Assert.Null(root.GetComponent<ScaleBackAndForthLerped>());
	}
}

public class RotationTests : DemoTest
{
	/// <summary>
	/// eulerAngles returns degrees in 0..360, so the expected angles here are written in that
	/// range.
	/// </summary>
	static float Y(Transform t) => t.localRotation.eulerAngles.y;

	[Fact]
	public void AutoRotatorSpinsFromTheDemoStartUntilItsStamp()
	{
		GameObject root = Root(10);
		AutoRotator a = root.AddComponent<AutoRotator>();
		a.direction = Vector3.up;
		a.speed = 90;
		a.onDemoStart = true;
		a.stopAtTimeStamp = true;
		a.endTimeStamp = 2;
		// The root is activated after this frame, so its rotator has missed the first demo start
		// and stays at 0 for the next half second.
		Player.Frame(); // DemoController's Start raises the first demo start.
		root.SetActive(true);
		Player.Run(0.5f);
		Near(0, Y(root.transform));
		// A Runner raises the demo start in the same frame, before a later rotator's Start.
		GameObject runner = Child(new GameObject("Scene2"), "runner");
		runner.AddComponent<Animator>();
		runner.AddComponent<Runner>();
		AutoRotator late = runner.AddComponent<AutoRotator>();
		late.direction = Vector3.up;
		late.speed = 90;
		late.onDemoStart = true;
		// The Runner raises a new demo start, and both rotators then turn 0.5 s × 90°/s = 45°.
		Player.Run(0.5f);
		Near(45, Y(root.transform), 0.5f);
		Near(45, Y(runner.transform), 0.5f);
		// The end stamp 2 under Root(10) is 12, so from 12.1 the angle no longer changes.
		At(12.1f);
		float stopped = Y(root.transform);
		Player.Run(0.5f);
		Assert.Equal(stopped, Y(root.transform));
	}

	[Fact]
	public void RandomRotatorSpinsAboutOneAxisForItsDuration()
	{
		GameObject g = new GameObject("r");
		RandomRotator r = g.AddComponent<RandomRotator>();
		r.rotationDuration = 2;
		r.rotationSpeed = 90;
		Player.Run(1);
		// A 90° turn about any single axis has |w| = cos 45° ≈ 0.7071, whichever axis was picked.
		// This matches 1 s at 90°/s.
		Near(0.7071f, Mathf.Abs(g.transform.rotation.w), 0.01f);
		Player.Run(1.5f);
		Quaternion stopped = g.transform.rotation;
		Player.Run(0.5f);
		// Past the 2 s duration the rotation stays fixed.
		Assert.Equal(stopped, g.transform.rotation);
	}

	[Fact]
	public void RotateAnglesFromToTurnsByEndAtBetweenItsStamps()
	{
		GameObject g = new GameObject("r");
		g.SetActive(false);
		RotateAnglesFromTo r = g.AddComponent<RotateAnglesFromTo>();
		r.useCameraAudioSource = true;
		r.startAt = new Vector3(30, 0, 0);
		r.endAt = new Vector3(20, 0, 90);
		r.startTimeStamp = 2;
		r.endTimeStamp = 4;
		g.SetActive(true);
		At(3);
		// endAt is added to startAt: halfway between the stamps gives (30 + 10, 0, 45), and the
		// end gives (50, 0, 90).
		Near(new Vector3(40, 0, 45), g.transform.localRotation.eulerAngles, 0.5f);
		At(4.1f);
		Near(new Vector3(50, 0, 90), g.transform.localRotation.eulerAngles, 0.01f);
	}

	[Fact]
	public void RotateBackAndForthSwingsEveryIntencityAndEnds()
	{
		GameObject g = new GameObject("r");
		RotateBackAndForth r = g.AddComponent<RotateBackAndForth>();
		r.endAt = new Vector3(0, 90, 0);
		r.intencity = 1;
		r.completeDuration = 3;
		Player.Run(0.25f);
		Near(67.5f, Y(g.transform), 5);
		Player.Run(1);
		// With intencity 1 the angle is about 67.5° at 0.25 s and about 22.5° at 1.25 s, checked
		// within 5°.
		Near(22.5f, Y(g.transform), 5);
		// After Flash the component is still present at 4 s in total, past its original 3 s, and
		// gone half a second later.
		r.Flash(3, 1);
		Player.Run(0.25f);
		Near(22.5f, Y(g.transform), 5);
		Player.Run(2.5f);
		Assert.NotNull(g.GetComponent<RotateBackAndForth>());
		Player.Run(0.5f);
		Assert.Null(g.GetComponent<RotateBackAndForth>());
	}

	[Fact]
	public void RotateBackAndForth2SwingsWithSmoothstepBetweenItsStamps()
	{
		GameObject root = Root(10);
		RotateBackAndForth2 r = root.AddComponent<RotateBackAndForth2>();
		r.endRotation = new Vector3(0, 90, 0);
		r.startTimeStamp = 1;
		r.endTimeStamp = 4;
		root.SetActive(true);
		At(11.25f);
		// 14.06 is 90 × smoothstep(0.25) = 90 × 0.15625, and 75.94 is 90 × 0.84375, the same curve
		// at 0.75.
		Near(14.06f, Y(root.transform), 5);
		At(12.25f);
		Near(75.94f, Y(root.transform), 5);
		At(14.1f);
		// Past the end stamp (10 + 4) the component has removed itself.
		Assert.Null(root.GetComponent<RotateBackAndForth2>());
	}

	[Fact]
	public void RotateFromToSlerpsFromTheCurrentRotation()
	{
		GameObject g = new GameObject("r");
		g.transform.localRotation = Quaternion.Euler(0, 30, 0);
		RotateFromTo r = g.AddComponent<RotateFromTo>();
		r.rotateFromCurrent = true;
		r.endRotation = new Vector3(0, 90, 0);
		r.startTimeStamp = 2;
		r.endTimeStamp = 4;
		At(3);
		// Starting from the current 30°, halfway between stamps 2 and 4 gives 60°, and the end
		// gives the 90° target.
		Near(60, Y(g.transform), 0.5f);
		At(4.1f);
		Near(90, Y(g.transform), 0.01f);
		Assert.Null(g.GetComponent<RotateFromTo>());
	}

	[Fact]
	public void RotationByListFollowsTheListAndEnds()
	{
		GameObject g = new GameObject("r");
		g.SetActive(false);
		RotationByList r = g.AddComponent<RotationByList>();
		r.rotationList = new[] { Vector3.zero, new Vector3(0, 60, 0), new Vector3(0, 120, 0) };
		r.timeStamps = new[] { 0f, 2f, 4f };
		g.SetActive(true);
		At(1);
		Near(30, Y(g.transform), 0.5f);
		At(3);
		// The rotation is interpolated between neighbouring entries: 30° at 1 and 90° at 3, then
		// exactly the last entry once past stamp 4.
		Near(90, Y(g.transform), 0.5f);
		At(4.1f);
		Near(120, Y(g.transform), 0.01f);
		Assert.Null(g.GetComponent<RotationByList>());
	}

	[Fact]
	public void LookTowardsAimsOnceSet()
	{
		LookTowards l = new GameObject("l").AddComponent<LookTowards>();
		l.target = new GameObject("t").transform;
		l.target.position = new Vector3(10, 0, 0);
		Player.Frame();
		// Until lookTowards is set the object keeps its forward direction even though a target is
		// assigned.
		Near(Vector3.forward, l.transform.forward);
		l.lookTowards = true;
		Player.Frame();
		Near(Vector3.right, l.transform.forward);
	}
}

public class MoveAndScaleTests : DemoTest
{
	[Fact]
	public void MoveFromToMovesByStampsOrOverDuration()
	{
		GameObject root = Root(10);
		MoveFromTo byStamp = Child(root).AddComponent<MoveFromTo>();
		byStamp.useCameraAudioSource = true;
		byStamp.endAt = new Vector3(0, 0, 10);
		byStamp.startTimeStamp = 1;
		byStamp.endTimeStamp = 3;
		MoveFromTo byDuration = Child(root).AddComponent<MoveFromTo>();
		byDuration.endAt = new Vector3(10, 0, 0);
		byDuration.duration = 2;
		root.SetActive(true);
		Player.Run(1);
		// The duration mode starts when the object is enabled, not at a stamp, so after 1 s of 2
		// it is at x = 5.
		Near(5, byDuration.transform.localPosition.x, 0.1f);
		At(12);
		// The stamp mode runs from 11 to 13 under Root(10), so at 12 it is halfway to z = 10.
		Near(new Vector3(0, 0, 5), byStamp.transform.localPosition, 0.05f);
		At(13.1f);
		Assert.Equal(new Vector3(0, 0, 10), byStamp.transform.localPosition);
	}

	[Fact]
	public void PositionByListFollowsTheListAndEnds()
	{
		GameObject g = new GameObject("p");
		g.SetActive(false);
		PositionByList p = g.AddComponent<PositionByList>();
		p.positionList = new[] { Vector3.zero, new Vector3(4, 0, 0), new Vector3(4, 4, 0) };
		p.timeStamps = new[] { 0f, 2f, 4f };
		g.SetActive(true);
		At(1);
		Near(new Vector3(2, 0, 0), g.transform.localPosition, 0.05f);
		At(3);
		// Between the second and third entries, at 3, the position is halfway from (4, 0, 0) to
		// (4, 4, 0).
		Near(new Vector3(4, 2, 0), g.transform.localPosition, 0.05f);
		At(4.1f);
		Assert.Equal(new Vector3(4, 4, 0), g.transform.localPosition);
		Assert.Null(g.GetComponent<PositionByList>());
	}

	[Fact]
	public void FollowTargetCopiesOrSmoothsAndCanFollowItsFormerParent()
	{
		GameObject parent = new GameObject("parent");
		parent.SetActive(false);
		FollowTarget direct = Child(parent).AddComponent<FollowTarget>();
		direct.followParent = direct.unparentAtAwake = true;
		FollowTarget smooth = new GameObject("smooth").AddComponent<FollowTarget>();
		smooth.followTarget = parent.transform;
		smooth.lerpFollow = true;
		parent.SetActive(true);
		// The follower is unparented on activation but still tracks its former parent's position
		// exactly.
		Assert.Null(direct.transform.parent);
		parent.transform.position = new Vector3(6, 0, 0);
		Player.Frame();
		Assert.Equal(new Vector3(6, 0, 0), direct.transform.position);
		// The smoothed follower is expected at 7/60 of the 6-unit distance after one frame.
		Near(6 * 7 / 60f, smooth.transform.position.x);
	}

	[Fact]
	public void ScaleFromToGrowsEasedInBetweenItsStamps()
	{
		GameObject root = Root(10);
		ScaleFromTo s = root.AddComponent<ScaleFromTo>();
		s.endTimeStamp = 2;
		root.SetActive(true);
		Assert.Equal(Vector3.zero, root.transform.localScale);
		At(11);
		// Halfway through 0..2 under Root(10) the scale is 0.25 = 0.5², an ease-in curve.
		Near(Vector3.one * 0.25f, root.transform.localScale, 0.02f);
		At(12.1f);
		Assert.Equal(Vector3.one, root.transform.localScale);
		Assert.Null(root.GetComponent<ScaleFromTo>());
	}

	[Fact]
	public void ScaleToScalesOverItsDurationFromAStamp()
	{
		GameObject g = new GameObject("s");
		ScaleTo s = g.AddComponent<ScaleTo>();
		s.target = Vector3.one * 2;
		s.useTimeStamp = true;
		s.startTimeStamp = 2;
		At(1.9f);
		// Until its stamp the object stays at zero scale.
		Assert.Equal(Vector3.zero, g.transform.localScale);
		At(2.5f);
		// Half a second after stamp 2 the scale is halfway to the target of 2. By 3.2 it has
		// finished and the component has removed itself.
		Near(Vector3.one, g.transform.localScale, 0.1f);
		At(3.2f);
		Assert.Equal(Vector3.one * 2, g.transform.localScale);
		Assert.Null(g.GetComponent<ScaleTo>());
	}

	[Fact]
	public void ShakeObjectJittersTheScaleAndFadesItsParent()
	{
		GameObject parent = new GameObject("parent");
		Renderer r = parent.AddComponent<MeshRenderer>();
		parent.AddComponent<FadeAlphaOnMaterials>().lerpTime = 1;
		ShakeObject s = Child(parent).AddComponent<ShakeObject>();
		s.shakeAmount = 0.5f;
		s.shakeStartDuration = s.shakeDuration = s.shakeEndDuration = 0.5f;
		// One frame passes before startShake is set, so the components are running before the
		// shake begins.
		Player.Frame();
		s.startShake = true;
		Player.Run(0.75f);
		// At 0.75 s, inside the middle phase, the scale is jittered by less than shakeAmount (0.5)
		// and the parent's alpha is between 0.2 and 0.3.
		Assert.InRange((s.transform.localScale - Vector3.one).magnitude, 0.0001f, 0.5f);
		Assert.InRange(r.material.color.a, 0.2f, 0.3f);
		Player.Run(1);
		// After all three 0.5 s phases the scale is back at one.
		Assert.Equal(Vector3.one, s.transform.localScale);
	}
}

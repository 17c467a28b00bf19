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
		Near(Vector3.Lerp(Vector3.one, Vector3.one * 2, 0.125f), root.transform.localScale, 0.05f);
		Player.Run(1.5f);
		Assert.Equal(Vector3.one, root.transform.localScale);
		Assert.Null(root.GetComponent<ScaleBackAndForth>());

		WeakReference destroyed = DestroyedOnDemoStartScaler();
		Player.Frame();
		GC.Collect();
		GC.WaitForPendingFinalizers();
		GC.Collect();
		Assert.False(destroyed.IsAlive);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	static WeakReference DestroyedOnDemoStartScaler()
	{
		GameObject g = new GameObject("pulse");
		g.SetActive(false);
		ScaleBackAndForth s = g.AddComponent<ScaleBackAndForth>();
		s.onDemoStart = true;
		g.SetActive(true);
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

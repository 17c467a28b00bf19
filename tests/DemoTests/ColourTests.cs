using UnityEngine;
using Xunit;

public class ColourTests : DemoTest
{
	[Fact]
	public void ColorFlasherSpriteRendererEndsAfterItsDurationOrAtItsEndStampAlone()
	{
		GameObject root = Root(10);
		SpriteRenderer timed = Child(root).AddComponent<SpriteRenderer>();
		ColorFlasherSpriteRenderer a = timed.gameObject.AddComponent<ColorFlasherSpriteRenderer>();
		a.colors = new[] { Color.black, Color.white };
		a.intencity = 0.25f;
		a.completeDuration = 1;
		SpriteRenderer stamped = Child(root).AddComponent<SpriteRenderer>();
		ColorFlasherSpriteRenderer b = stamped.gameObject.AddComponent<ColorFlasherSpriteRenderer>();
		b.colors = new[] { Color.red, Color.blue };
		b.endOnTimeStamp = true;
		b.endTimeStamp = 2;
		root.SetActive(true);
		Player.Run(0.6f);
		Assert.NotNull(timed.GetComponent<ColorFlasherSpriteRenderer>());
		Assert.InRange(timed.color.r, 0.01f, 0.99f);
		Player.Run(0.6f);
		Assert.Null(timed.GetComponent<ColorFlasherSpriteRenderer>());
		Assert.Equal(Color.black, timed.color);
		At(11.9f);
		Assert.NotNull(stamped.GetComponent<ColorFlasherSpriteRenderer>());
		At(12.1f);
		Assert.Null(stamped.GetComponent<ColorFlasherSpriteRenderer>());
	}

	[Fact]
	public void FadeToBlackAndEndWithItsMaterialSetReachesBlackAndQuits()
	{
		GameObject root = Root();
		MeshRenderer r = root.AddComponent<MeshRenderer>();
		FADE_TO_BLACK_AND_END f = root.AddComponent<FADE_TO_BLACK_AND_END>();
		f.effectMaterial = Mat(Color.white);
		f.duration = 1;
		root.SetActive(true);
		Player.Frame();
		f.StartEffect();
		Player.Run(0.5f);
		Near(0.5f, r.material.color.a, 0.05f);
		Assert.False(Player.HasQuit);
		Player.Run(2);
		Assert.True(Player.HasQuit);
		Near(Color.black, r.material.color, 0.05f);
		Assert.Equal(Color.white, f.effectMaterial.color);
	}
}

/*
 * Checks the colour and material scripts under the stub player. Tests give renderers materials
 * from Mat, activate the objects so Awake runs, and drive frames with Player.Run, Player.Frame or
 * At. They then assert on colours, on which material a renderer holds and on whether the script
 * removed itself. Stamps add to the Root's scene start, so Root(10) with stamp 2 means soundtrack
 * time 12. "(Clone)" is the suffix that the stub's Instantiate gives to copied materials.
 */
using UnityEngine;
using Xunit;

public class ColourTests : DemoTest
{
	[Fact]
	public void ColorFlasherSpriteRendererEndsAfterItsDurationOrAtItsEndStampAlone()
	{
		// One flasher ends by completeDuration, the other only by endTimeStamp, which is 12 with
		// the scene start of 10.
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
		// At 0.6 s of its 1 s duration, the timed flasher is mid-swing.
		Player.Run(0.6f);
		Assert.NotNull(timed.GetComponent<ColorFlasherSpriteRenderer>());
		Assert.InRange(timed.color.r, 0.01f, 0.99f);
		// By 1.2 s it has gone, leaving the sprite on its first colour.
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
		// One frame runs Start before StartEffect.
		Player.Frame();
		f.StartEffect();
		Player.Run(0.5f);
		Near(0.5f, r.material.color.a, 0.05f);
		Assert.False(Player.HasQuit);
		// Run stops once HasQuit is set; effectMaterial itself stays white, so the fade changed
		// only the renderer's material.
		Player.Run(2);
		Assert.True(Player.HasQuit);
		Near(Color.black, r.material.color, 0.05f);
		Assert.Equal(Color.white, f.effectMaterial.color);
	}

	[Fact]
	public void ColorFlasherSharesOneCopyStartsAndEndsByStampOrDemoStartAndResets()
	{
		GameObject root = Root(10);
		GameObject obj = Child(root);
		Renderer r1 = Child(obj).AddComponent<MeshRenderer>();
		Renderer r2 = Child(obj).AddComponent<MeshRenderer>();
		// Both renderers share one material, which the flasher is expected to replace with one
		// common copy.
		r1.sharedMaterial = r2.sharedMaterial = Mat(Color.white);
		ColorFlasher cf = obj.AddComponent<ColorFlasher>();
		cf.colors = new[] { Color.red, Color.blue };
		cf.intencity = 0.5f;
		cf.completeDuration = 2;
		cf.startAtTimeStamp = true;
		cf.startTimeStamp = 2;
		Renderer r3 = Child(root).AddComponent<MeshRenderer>();
		ColorFlasher byEvent = r3.gameObject.AddComponent<ColorFlasher>();
		byEvent.onDemoStart = true;
		byEvent.colors = new[] { Color.red, Color.blue };
		byEvent.endAtTimeStamp = true;
		byEvent.endTimeStamp = 3;
		root.SetActive(true);
		// Before time 12, r2 is untouched, while the event-started flasher already uses a copy.
		At(11.9f);
		Assert.Equal("mat", r2.sharedMaterial.name);
		Assert.Contains("(Clone)", r3.sharedMaterial.name);
		At(12.6f);
		Assert.Same(r1.sharedMaterial, r2.sharedMaterial);
		Assert.Contains("(Clone)", r1.sharedMaterial.name);
		Assert.InRange(r1.sharedMaterial.color.b, 0.01f, 0.99f);
		At(13.1f);
		Assert.Null(r3.GetComponent<ColorFlasher>());
		// completeDuration 2 counted from time 12 has ended by 14.2, with effectMaterial put back
		// on the renderers.
		At(14.2f);
		Assert.Null(obj.GetComponent<ColorFlasher>());
		Assert.Same(cf.effectMaterial, r2.sharedMaterial);
	}

	[Fact]
	public void ColorFlasher2CanFlashTheEmissionColour()
	{
		Renderer r = new GameObject("r").AddComponent<MeshRenderer>();
		r.sharedMaterial = Mat(Color.white);
		ColorFlasher2 f = r.gameObject.AddComponent<ColorFlasher2>();
		f.colors = new[] { Color.black, Color.white };
		f.intencity = 0.5f;
		f.completeDuration = 1;
		f.useEmissiveColor = true;
		// Only the emission colour moves; the main colour stays white.
		Player.Run(0.75f);
		Assert.InRange(r.sharedMaterial.GetColor("_EmissionColor").r, 0.01f, 0.99f);
		Assert.Equal(Color.white, r.sharedMaterial.color);
		Player.Run(0.5f);
		Assert.Null(r.GetComponent<ColorFlasher2>());
		Assert.Same(f.effectMaterial, r.sharedMaterial);
	}

	[Fact]
	public void ColorFlasherMultiMatPerMeshFlashesEverySlotInOneLegByStamp()
	{
		music.gameObject.AddComponent<Camera>();
		Renderer r = new GameObject("r").AddComponent<MeshRenderer>();
		r.sharedMaterials = new[] { Mat(Color.red), Mat(Color.green) };
		ColorFlasherMultiMatPerMesh f = r.gameObject.AddComponent<ColorFlasherMultiMatPerMesh>();
		f.colors = new[] { Color.black, Color.white };
		f.startAtTimeStamp = true;
		f.startTimeStamp = 2;
		f.endTimeStamp = 4;
		At(1.9f);
		Assert.Equal(Color.green, r.materials[1].color);
		// Halfway from 2 to 4, going from black to white, every slot is about 0.5 red and both
		// slots share one material.
		At(3);
		Assert.All(r.materials, m => Near(0.5f, m.color.r, 0.02f));
		Assert.Same(r.sharedMaterials[0], r.sharedMaterials[1]);
		Material effect = f.effectMaterial;
		At(4.2f);
		Assert.Null(r.GetComponent<ColorFlasherMultiMatPerMesh>());
		Assert.All(r.sharedMaterials, m => Assert.Same(effect, m));
	}

	[Fact]
	public void ColorFlasherSkullSkipsEyesAndCanSetOneColour()
	{
		GameObject skull = new GameObject("skull");
		// The skull stays inactive while it is built, so Awake runs on SetActive(true) with both
		// renderers present.
		skull.SetActive(false);
		Renderer bone = Child(skull).AddComponent<MeshRenderer>();
		bone.sharedMaterial = Mat(Color.white, "bone");
		Renderer eye = Child(skull).AddComponent<MeshRenderer>();
		eye.sharedMaterial = Mat(Color.white, "EYE");
		ColorFlasherSkull f = skull.AddComponent<ColorFlasherSkull>();
		f.colors = new[] { Color.red, Color.green };
		f.setColorOnly = true;
		skull.SetActive(true);
		// Within 0.1 s the bone has the second colour, the EYE material keeps white and its EYE
		// name, and the script is gone.
		Player.Run(0.1f);
		Assert.Equal(Color.green, bone.material.color);
		Assert.Equal(Color.white, eye.material.color);
		Assert.StartsWith("EYE", eye.material.name);
		Assert.Null(skull.GetComponent<ColorFlasherSkull>());
	}

	[Fact]
	public void ColorFromToSpriteRendererFadesBetweenItsStamps()
	{
		GameObject g = new GameObject("sprite");
		g.SetActive(false);
		SpriteRenderer sprite = g.AddComponent<SpriteRenderer>();
		sprite.color = Color.red;
		ColorFromToSpriteRenderer c = g.AddComponent<ColorFromToSpriteRenderer>();
		c.useCameraAudioSource = true;
		c.startAt = Color.black;
		c.endAt = Color.white;
		c.startTimeStamp = 2;
		c.endTimeStamp = 4;
		g.SetActive(true);
		// Before stamp 2 the sprite keeps its own red, not startAt.
		At(1.9f);
		Assert.Equal(Color.red, sprite.color);
		At(3);
		Near(0.5f, sprite.color.g, 0.02f);
		At(4.1f);
		Assert.Equal(Color.white, sprite.color);
	}

	[Fact]
	public void ColorToFadesChildRenderersWithSmoothstepAfterTheSceneOffset()
	{
		GameObject root = Root(10);
		Renderer r = Child(Child(root)).AddComponent<MeshRenderer>();
		ColorTo c = r.transform.parent.gameObject.AddComponent<ColorTo>();
		c.effectMaterial = Mat(Color.white);
		c.colorStart = Color.black;
		c.colorEnd = Color.white;
		c.startTimeStamp = 2;
		c.endTimeStamp = 4;
		c.leanTween = true;
		root.SetActive(true);
		// Stamps 2 to 4 after a scene start of 10 run from 12 to 14; at 12.5 the fraction is 0.25,
		// and smoothstep gives 3(0.25)² - 2(0.25)³ = 0.15625.
		At(12.5f);
		Near(0.15625f, r.sharedMaterial.color.r, 0.02f);
		At(14.1f);
		Assert.Equal(Color.white, r.sharedMaterial.color);
		Assert.Null(r.transform.parent.GetComponent<ColorTo>());
	}

	[Fact]
	public void FadeAlphaOnMaterialsFadesAllButPie()
	{
		GameObject g = new GameObject("food");
		FadeAlphaOnMaterials f = g.AddComponent<FadeAlphaOnMaterials>();
		f.lerpTime = 1.61f;
		Renderer crust = Child(g, "crust").AddComponent<MeshRenderer>();
		Renderer pie = Child(g, "pie").AddComponent<MeshRenderer>();
		// One frame runs Start, with both children present, before FadeMaterials.
		Player.Frame();
		f.FadeMaterials();
		// At 0.5 s of a 1.61 s fade, alpha is 1 - 0.5 / 1.61 ≈ 0.69; the child named pie keeps
		// alpha 1.
		Player.Run(0.5f);
		Near(0.69f, crust.material.color.a, 0.03f);
		Assert.Equal(1, pie.material.color.a);
		Player.Run(1.2f);
		Assert.Equal(0, crust.material.color.a);
	}

	[Fact]
	public void EyeFlashFlashesAndCanBeForcedDarkOrLight()
	{
		GameObject eye = new GameObject("eye");
		Renderer r = eye.AddComponent<MeshRenderer>();
		EyeFlash e = eye.AddComponent<EyeFlash>();
		Player.Frame();
		// The Force calls change the colour at once, without a frame in between.
		e.ForceDark();
		Assert.Equal(Color.black, r.material.color);
		e.ForceLight();
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), r.material.color);
		e.ForceFlash(0.5f);
		Near(0.235f, r.material.color.r);
		// 0.3 s after ForceFlash the colour is grey again; 3 s later the flash has ended back near
		// 0.235 red.
		Player.Run(0.3f);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), r.material.color);
		Player.Run(3);
		Assert.False(e.flash);
		Near(0.235f, r.material.color.r);
	}

	[Fact]
	public void ChangeFractalDirectionFlipsTheSpeedAtItsStamp()
	{
		GameObject g = new GameObject("fractal");
		g.SetActive(false);
		ChangeFractalDirection c = g.AddComponent<ChangeFractalDirection>();
		Material m = Mat(Color.white);
		// material goes through SetSerializedField, which accepts only serialized fields, and is
		// set before activation as the inspector would set it.
		Player.SetSerializedField(c, "material", m);
		c.changeDirectionAt = 3;
		g.SetActive(true);
		// _Speed is 1 before stamp 3 and -1 after it.
		At(2.9f);
		Assert.Equal(1, m.GetFloat("_Speed"));
		At(3.1f);
		Assert.Equal(-1, m.GetFloat("_Speed"));
	}
}

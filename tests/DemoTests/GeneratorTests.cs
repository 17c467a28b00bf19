/*
 * Checks the generator components that build geometry or spawn objects over time. Each test builds
 * a small hierarchy with the DemoTest helpers, often with the root inactive until every field is
 * set. It then moves the soundtrack clock with At, or the frame clock with Player.Run and
 * Player.Frame, and checks the children, transforms, meshes or materials that were produced. The
 * counts asserted (18 tunnel pieces, 24 grid cells, 600 vertices) follow from the field values
 * each test picks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GeneratorTests : DemoTest
{
	/// <summary>
	/// Each prefab gets a MeshRenderer with its own white material, so the tests can compare the
	/// colours that generators give to spawned copies.
	/// </summary>
	static GameObject Prefab(string name) => Player.Prefab(name, g => g.AddComponent<MeshRenderer>().sharedMaterial = Mat(Color.white));

	[Fact]
	public void CircleSpawnerBuildsTheTunnelShowsOnePerGapAndMoves()
	{
		GameObject root = Root();
		CircleSpawner c = Child(root).AddComponent<CircleSpawner>();
		c.prefabs = new[] { Prefab("a"), Prefab("b") };
		c.finalCirclePrefab = Prefab("final");
		c.rims = 2;
		c.amount = 3;
		c.startAtTimeStamp = 1;
		c.endAtTimeStamp = 5;
		c.endPosition = new Vector3(0, 0, 10);
		CircleSpawner symbols = Child(root).AddComponent<CircleSpawner>();
		symbols.createSymbolCircle = true;
		symbols.symbols = new[] { Prefab("s"), Prefab("s"), Prefab("s"), Prefab("s") };
		symbols.radius = 2;
		symbols.direction = Vector3.right;
		symbols.startPoint = new Vector3(3, 0, 0);
		// Both spawners are configured before the shared root is activated, so their fields are
		// already set when they are enabled.
		root.SetActive(true);
		Player.Frame();
		// After one frame the whole tunnel exists as children of the spawner, the last one a copy
		// of the final prefab, and every piece starts hidden.
		Assert.Equal(18, c.allObjects.Count);
		Assert.Equal(18, c.transform.childCount);
		Assert.Equal("final(Clone)", c.allObjects.Last().name);
		Assert.All(c.allObjects, g => Assert.False(g.activeSelf));
		Assert.Equal(4, symbols.transform.childCount);
		// The symbol circle has radius 2 about the x direction through (3, 0, 0), so the second of
		// the four symbols lies 2 units from the start point along z.
		Near(new Vector3(3, 0, 2), symbols.transform.GetChild(1).position);
		At(2.1f);
		// At 2.1, just past the start stamp of 1, exactly as many pieces are visible as amount
		// (3).
		Assert.Equal(3, c.allObjects.Count(g => g.activeSelf));
		At(3);
		// The move runs from stamp 1 to stamp 5 towards z = 10, so at 3, halfway, the spawner is
		// near z = 5.
		Near(new Vector3(0, 0, 5), c.transform.localPosition, 0.05f);
	}

	[Fact]
	public void CubeDimensionBuildsTheGrid()
	{
		GameObject g = new GameObject("cube");
		g.SetActive(false);
		CubeDimension c = g.AddComponent<CubeDimension>();
		c.prefab = Prefab("cube");
		c.sizeX = 2;
		c.sizeY = 3;
		c.sizeZ = 4;
		g.SetActive(true);
		// A 2 × 3 × 4 grid gives 24 cells. The first and last cells span -2..0, -3..1 and -4..2,
		// which fits cells two units apart on each axis.
		Assert.Equal(24, g.transform.childCount);
		Assert.Equal(new Vector3(-2, -3, -4), g.transform.GetChild(0).localPosition);
		Assert.Equal(new Vector3(0, 1, 2), g.transform.GetChild(23).localPosition);
	}

	[Fact]
	public void FlowerGrowsFromItsStampAndLeadsTheCameraRig()
	{
		// Flower keeps static state, and statics outlive a single test, so it is cleared here so
		// that no flower from another test holds camera priority.
		Flower.FLOWERS = null;
		Flower.HAS_CAMERA_PRIO = null;
		Flower.FLOWER_COUNT = 0;
		GameObject rig = new GameObject("rig");
		// The camera sits two levels below the rig, so the later checks test that the rig itself
		// is moved.
		Camera cam = Child(Child(rig)).AddComponent<Camera>();
		GameObject root = Root();
		Flower f = Child(root).AddComponent<Flower>();
		f.isTheFirstHeadOfAllHeads = true;
		f.startTimeStamp = 2;
		f.targetCamera = cam;
		// Each stem carries a tip one unit above its pivot. The check that child 3 stands more
		// than one unit above child 1 relies on that height.
		f.stem = Player.Prefab("stem", s => Child(s, "tip").transform.localPosition = Vector3.up);
		f.head = Player.Prefab("head", h => { });
		root.SetActive(true);
		At(1.9f);
		Assert.False(cam.orthographic);
		Assert.Equal(0, f.transform.childCount);
		At(4.1f);
		// The growth between stamp 2 and 4.1 is checked as a range of child counts, not an exact
		// count.
		Assert.InRange(f.transform.childCount, 4, 6);
		Assert.True(f.transform.GetChild(3).position.y > f.transform.GetChild(1).position.y + 1);
		Assert.True(rig.transform.position.y > 0);
		Assert.Same(f, Flower.HAS_CAMERA_PRIO);
		At(25);
		// After a long run the rig position must still be a finite number.
		Assert.True(float.IsFinite(rig.transform.position.y));
		// The heads stay under the scene's root, so they hide with it.
		GameObject head = GameObject.Find("head(Clone)");
		Assert.Same(root.transform, head.transform.parent);
		root.SetActive(false);
		Assert.False(head.activeInHierarchy);
	}

	[Fact]
	public void GPTFractalBuildsA600VertexMeshWhosePointsPulse()
	{
		GameObject g = new GameObject("fractal");
		MeshFilter mf = g.AddComponent<MeshFilter>();
		g.AddComponent<GPTFractal>();
		Player.Frame();
		Assert.Equal("Fractal Sphere", mf.mesh.name);
		Vector3[] first = mf.mesh.vertices;
		Assert.Equal(600, first.Length);
		// 1200 indices make 400 triangles over the 600 vertices.
		Assert.Equal(1200, mf.mesh.triangles.Length);
		Player.Run(10);
		Vector3[] later = mf.mesh.vertices;
		// The 0.001 margin lets points reach a radius of 2 without failing on rounding.
		Assert.All(later, v => Assert.InRange(v.magnitude, 0, 2.001f));
		Player.Run(0.5f);
		// Vertex 10 is compared half a second apart to show that the points keep pulsing.
		Assert.NotEqual(later[10].magnitude, mf.mesh.vertices[10].magnitude);
	}

	[Fact]
	public void SkullSpawnsAheadOfTheCameraGrowsRecedesAndKeepsAtMostMaxSkull()
	{
		GameObject rig = new GameObject("rig");
		Child(rig).AddComponent<Camera>();
		Skull s = new GameObject("skulls").AddComponent<Skull>();
		s.skull = Prefab("skull");
		s.spawnedSkullMaterial = Mat(Color.white);
		s.intencity = 0.1f;
		s.maxSkull = 3;
		s.startAtTimeStamp = true;
		s.timeStampToStartAt = 1;
		At(0.9f);
		// Before stamp 1 the rig holds only its camera.
		Assert.Equal(1, rig.transform.childCount);
		At(1.5f);
		Transform skull = rig.transform.GetChild(1);
		Assert.Equal(Color.red, skull.GetComponent<Renderer>().sharedMaterial.color);
		Assert.True(skull.localPosition.z > 10);
		// The first skull is placed under the rig more than 10 units ahead of the camera and is
		// already scaled past 180.
		Assert.True(skull.localScale.x > 180);
		At(5);
		// At 5 the rig holds the camera plus maxSkull (3) skulls, so 4 children.
		Assert.Equal(4, rig.transform.childCount);
	}

	[Fact]
	public void VortexSpawnsAlternatingSegmentsThatGrowMoveAndAreCapped()
	{
		Vortex v = new GameObject("vortex").AddComponent<Vortex>();
		v.prefab = Prefab("segment");
		v.spawnedSkullMaterial = Mat(Color.white);
		v.intencity = 0.1f;
		v.maxSegments = 3;
		Player.Run(0.3f);
		Transform first = v.transform.GetChild(0);
		Assert.Equal(Color.black, first.GetComponent<Renderer>().sharedMaterial.color);
		// Consecutive segments get black and then red materials.
		Assert.Equal(Color.red, v.transform.GetChild(1).GetComponent<Renderer>().sharedMaterial.color);
		Assert.True(first.localScale.x > 1);
		Assert.True(first.localPosition.z > 0);
		Player.Run(3);
		// Three seconds later the vortex still holds only maxSegments (3) children.
		Assert.Equal(3, v.transform.childCount);
	}

	[Fact]
	public void TunnelerV2SpawnsPiecesThatTravelBackAndKeepsFewerThanMaxObjects()
	{
		TunnelerV2 t = new GameObject("tunnel").AddComponent<TunnelerV2>();
		t.prefabToSpawn = Prefab("piece");
		t.frequenzy = 0.5f;
		t.maxObjects = 4;
		Player.Run(0.3f);
		Assert.Single(t.objects);
		// The first piece appears near z = -3 and moves back from there.
		Near(-3, t.objects[0].transform.position.z, 0.2f);
		Player.Run(5);
		// After five more seconds three pieces remain, fewer than maxObjects (4).
		Assert.Equal(3, t.objects.Count);
	}

	[Fact]
	public void SymbolCrownRiggControllerScalesColoursAndFlashesEachSymbolAndAddsARotator()
	{
		// The scene starts at 20, so the controller's stamps 1 and 3 fall at 21 and 23 on the
		// soundtrack clock.
		GameObject root = Root(20);
		GameObject crown = Child(root, "crown");
		Transform Symbol(string name)
		{
			GameObject g = Child(crown, name);
			g.AddComponent<MeshRenderer>().sharedMaterial = Mat(Color.white);
			ColorFlasher cf = g.AddComponent<ColorFlasher>();
			cf.colors = new[] { Color.red, Color.white };
			cf.startAtTimeStamp = true;
			return g.transform;
		}
		Transform aa = Symbol("aa"), yy = Symbol("yy");
		SymbolCrownRiggController s = crown.AddComponent<SymbolCrownRiggController>();
		s.symbols = new[] { aa, yy };
		s.startTimeStamp = 1;
		s.timeStampToAddSecondAutoRotator = 3;
		root.SetActive(true);
		Player.Frame();
		// Each symbol is wrapped in a new parent named after it with "_parent" added, and that
		// parent starts at scale 10.
		Assert.Equal("aa_parent", aa.parent.name);
		Assert.Equal(Vector3.one * 10, aa.parent.localScale);
		Assert.Equal(82, yy.GetComponent<ColorFlasher>().endTimeStamp);
		At(22);
		// 7.75 is a quarter of the way from scale 10 down to scale 1.
		Near(Vector3.one * 7.75f, aa.parent.localScale, 0.15f);
		At(23.5f);
		Assert.Equal(Vector3.one, aa.parent.localScale);
		Assert.Equal(Color.red, aa.GetComponent<Renderer>().sharedMaterial.color);
		// Exactly one AutoRotator exists under the crown at 23.5.
		Assert.Single(crown.GetComponentsInChildren<AutoRotator>());
	}

	[Fact]
	public void FckFontBuildsHiddenCentredRowsAndShowsThemInTurn()
	{
		// The unit mesh spans one unit on x, and letter spacing and row centring are derived from
		// it.
		Mesh unit = new Mesh { vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0) } };
		Transform Letter(string name)
		{
			GameObject g = new GameObject(name);
			g.AddComponent<MeshFilter>().sharedMesh = unit;
			g.AddComponent<MeshRenderer>();
			return g.transform;
		}
		GameObject fontObject = new GameObject("font");
		fontObject.SetActive(false);
		FCK_FONT font = fontObject.AddComponent<FCK_FONT>();
		font.charPrefs = new[] { Letter("F"), Letter("C") };
		font.texts = new[] { "fc", "c f" };
		fontObject.SetActive(true);
		// Each text becomes one row. "c f" keeps its space, so its row has three children.
		Assert.Equal(2, fontObject.transform.childCount);
		Transform row = fontObject.transform.GetChild(0);
		Assert.False(row.gameObject.activeSelf);
		Near(1.1337f, row.GetChild(1).localPosition.x);
		// The second letter sits at 1.1337 and the row is shifted by half of that, -0.56685, which
		// centres the two-letter row.
		Near(-0.56685f, row.localPosition.x);
		Assert.Equal(3, fontObject.transform.GetChild(1).childCount);
		// The source letters are hidden once the rows are built.
		Assert.False(font.charPrefs[0].GetComponent<Renderer>().enabled);
		font.ShowCurrentText();
		Assert.True(row.gameObject.activeSelf);
		// The second call removes the shown row and shows the next one. Unity destroys at the end
		// of the frame, so the row only compares equal to null after Player.Frame.
		font.ShowCurrentText();
		Player.Frame();
		Assert.True(row == null);
		Assert.True(fontObject.transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void TextPrinterPrintsOrRemovesLetterByLetterFromItsStamp()
	{
		// The scene starts at 10, so stamp 1 falls at 11.
		GameObject root = Root(10);
		TextMesh forward = Child(root).AddComponent<TextMesh>();
		TextMesh reverse = Child(root).AddComponent<TextMesh>();
		forward.text = reverse.text = "abc";
		forward.gameObject.AddComponent<TextPrinter>().startTimeStamp = 1;
		TextPrinter r = reverse.gameObject.AddComponent<TextPrinter>();
		r.startTimeStamp = 1;
		r.reverse = true;
		root.SetActive(true);
		// The forward printer clears its text as soon as it is enabled.
		Assert.Equal("", forward.text);
		At(11.1f);
		Assert.Equal("a", forward.text);
		Assert.Equal("bc", reverse.text);
		At(11.6f);
		// One letter is added every half second: "a" at 11.1, "ab" at 11.6, "abc" at 12.1.
		Assert.Equal("ab", forward.text);
		At(12.1f);
		Assert.Equal("abc", forward.text);
		// The reverse printer removes letters from the front at the same pace, leaving "bc" and
		// then nothing.
		Assert.Equal("", reverse.text);
	}
}

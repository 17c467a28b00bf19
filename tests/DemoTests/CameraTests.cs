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
		Player.Run(0.5f);
		Near(Color.Lerp(Color.red, Color.blue, 0.5f), cam.backgroundColor, 0.1f);
		Player.Run(0.6f);
		Near(Color.blue, cam.backgroundColor);
		Assert.Null(root.GetComponent<CameraColorChanger>());
	}
}

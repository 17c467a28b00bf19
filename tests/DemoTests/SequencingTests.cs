using UnityEngine;
using Xunit;

public class SoundtrackTests : DemoTest
{
	public SoundtrackTests() : base(20) { }

	[Fact]
	public void SoundControllerPlaysFromItsStampOnTheDemoStartEvent()
	{
		Assert.False(music.isPlaying);
		Player.Frame();
		Assert.True(music.isPlaying);
		At(21);
		Near(21, music.time, 0.02f);
	}

	[Fact]
	public void TimeStampShowsTheSoundtrackTime()
	{
		GameObject clock = Child(music.transform.root.gameObject, "Clock");
		clock.AddComponent<TextMesh>();
		clock.AddComponent<TimeStamp>();
		At(65.5f);
		Assert.Matches(@"^\[01:05:5\d\]$", clock.GetComponent<TextMesh>().text);
	}
}

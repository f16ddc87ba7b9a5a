using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartSceneHandsOnToTheMenuScene()
	{
		Session.Start("start");
		Player.Run(0.5f);
		Assert.Equal("Menu_Screen", Application.loadedLevelName);
	}

	[Fact]
	public void TypedCommandsAnswerAndABadOneIsReported()
	{
		Session.Start("start");
		var output = new StringWriter();
		Assert.True(Player.Do("show", output));
		Assert.True(Player.Do("fly away", output));
		Assert.True(Player.Do("tap x", output));
		Assert.False(Player.Do("quit", output));
		string text = output.ToString();
		Assert.Contains("scene: ", text);
		Assert.Contains("unknown command 'fly'", text);
		Assert.Contains("bad command 'tap x'", text);
	}
}

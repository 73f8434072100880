/*
 * Drives the level select screen through Play's command strings. It checks the buttons, stars and
 * locks against saved preferences, and the three ways out of the screen against the loaded scene
 * and printed output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests : Play
{
	[Fact]
	public void OpenLevelsShowTheirStarsAndLockedOnesIgnoreTaps()
	{
		// With opened at 2, buttons one to three are open and the fourth is locked; stars_n gives
		// the stars shown on button n, so level 3, with none saved, shows stars_0.
		Start(("intro", 1), ("opened", 2), ("stars_1", 3), ("stars_2", 1));
		Do("tap play", "wait 1");
		levelsScript select = Get<levelsScript>("levelsScript");
		Assert.Equal(new[] { "stars_3", "stars_1", "stars_0" }, select.stars.Take(3).Select(s => s.texture.name));
		Assert.Equal("level", select.levels[2].texture.name);
		Assert.Equal("lock", select.levels[3].texture.name);
		Assert.Equal(10, select.stars[3].transform.position.y);
		// Tapping the locked fourth button must leave the scene unchanged.
		Do("tap 4", "wait 1");
		Assert.Equal("levels", Application.loadedLevelName);

		// A press lowers a level button; a release elsewhere puts it back and plays nothing.
		float y = select.levels[2].pixelInset.y;
		Game.Press("3");
		// A press lowers the button by 4.8 pixels, compared to three decimal places.
		Assert.Equal(y - 4.8, select.levels[2].pixelInset.y, 3);
		Game.Release("4");
		Assert.Equal(y, select.levels[2].pixelInset.y, 3);
		Do("tap 1", "wait 1");
		Assert.Equal("1", Application.loadedLevelName);
	}

	[Fact]
	public void BackAndEscapeGoToTheMenu()
	{
		Start(("intro", 1));
		Do("tap play", "wait 1", "tap back", "wait 1");
		Assert.Equal("menu", Application.loadedLevelName);
		Do("tap play", "wait 1", "key escape", "wait 1");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void VideosOpensTheVideosUrl()
	{
		Start(("intro", 1));
		Do("tap play", "wait 1", "tap youtube", "wait 1");
		Assert.Contains("url https://videos.example/levels", Printed());
		Assert.Equal("levels", Application.loadedLevelName);
	}
}

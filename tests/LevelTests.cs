/*
 * Plays level scenes through Play's helpers and checks the label, countdown, stars, win and loss
 * screens and saved results. It also covers each level device: turn, spring, pressure plate,
 * switch, dial and speed toggle, plus the tutorial and the music and fade across scene changes.
 * Most tests enter level 2 with EnterLevel, which opens it by saving opened as one less, and find
 * objects by their scene names.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	[Fact]
	public void LabelShowsTheLevelAndTheTimeCountsDownToZero()
	{
		EnterLevel(2);
		Assert.Equal("2", Text("label"));
		// Runs on to ten seconds after the level loaded; the countdown after the six characters of
		// "time: " must then be 279 or 280.
		Game.Wait(10 - Time.timeSinceLevelLoad);
		Assert.InRange(int.Parse(Text("score").Substring(6)), 279, 280);
		// Tapping the turtle stops it, as TurtleWalksTogglesSpeedAndHides shows, and after 150
		// more seconds the label must read exactly time: 0, not a negative number.
		Do("tap turtle", "wait 150");
		Assert.Equal("time: 0", Text("score"));
	}

	[Fact]
	public void TappedStarsSoundInTapOrderFlyToTheCounterAndCount()
	{
		EnterLevel(2);
		Do("tap star2", "tap star1");
		// The first printed star sound must be star1 and a later one star2, whichever star was
		// tapped first; [^$]* lets any text without a dollar sign lie between them.
		Assert.Matches("sound star1[^$]*sound star2", Printed());
		Do("wait 2");
		// After two seconds both stars must rest exactly at (2, -5.5, -3), and the stars animation
		// must run from frame 6 to 11.
		Assert.Equal(new Vector3(2, -5.5f, -3), At("star1"));
		Assert.Equal(new Vector3(2, -5.5f, -3), At("star2"));
		Assert.Equal(new[] { 6, 11 }, new[] { Get<spriteAnimation>("stars").start, Get<spriteAnimation>("stars").end });
	}

	[Fact]
	public void WinningCountsTheScoreSavesItAndNextLoadsTheNextLevel()
	{
		EnterLevel(2);
		Do("tap star1");
		// PlayToEnd returns the last countdown shown; the expected score is ten points for each
		// remaining unit plus 500, with the one star tapped.
		int score = PlayToEnd() * 10 + 500;
		Do("wait 1");
		// One second into the tally, the number after "score: " must lie strictly between zero and
		// the final score, so the score must count up rather than appear at once.
		Assert.InRange(int.Parse(Text("score").Substring(7)), 1, score - 1);
		Do("wait 2");
		Assert.Equal("score: " + score, Text("score"));
		Assert.Equal("new highscore", Text("highScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("opened"));
		Assert.Equal(1, PlayerPrefs.GetInt("stars_2"));
		Assert.Equal(score, PlayerPrefs.GetInt("score_2"));
		Assert.Equal(400 - 80, Get<GUITexture>("restart").pixelInset.x, 3);
		Assert.Equal(400 - 80, Get<GUITexture>("levels").pixelInset.x, 3);
		Assert.Contains("sound won", Printed());
		Do("tap next", "wait 1");
		Assert.Equal("3", Application.loadedLevelName);
		// Going on to the next level must print ad shown, which restart and leaving to the levels
		// must not do.
		Assert.Contains("ad shown", Printed());
	}

	[Fact]
	public void TheLastLevelLeadsToTheFinal()
	{
		// With 29 opened, winning level 30 must save opened 30, and next must lead to the final
		// scene.
		EnterLevel(30, ("opened", 29));
		PlayToEnd();
		Do("wait 1", "tap next", "wait 1");
		Assert.Equal("final", Application.loadedLevelName);
		Assert.Equal(30, PlayerPrefs.GetInt("opened"));
	}

	[Fact]
	public void LosingShowsTheBestScoreAndHidesNextAndStars()
	{
		EnterLevel(2, ("score_2", 1234));
		// As in TurnReversesTheTurtleStandingOnIt, a turn tapped once the turtle passes x -6.2
		// sends it back, and here the level must be lost within five seconds.
		WaitUntil(() => At("turtle").x > -6.2f);
		Do("tap turn", "wait 5");
		Assert.Equal("you lose", Text("score"));
		Assert.Equal("highScore: 1234", Text("highScore"));
		// Next and the stars panel must be moved to y 10.
		Assert.Equal(10, At("next").y);
		Assert.Equal(10, At("stars").y);
		Assert.Equal(1, PlayerPrefs.GetInt("opened"));
		Do("tap restart", "wait 1");
		Assert.StartsWith("time: ", Text("score"));
		// Restart reloads the same level, so the countdown label returns and the time since load
		// starts again.
		Assert.True(Time.timeSinceLevelLoad < 1);
	}

	[Fact]
	public void DuringPlayRestartLevelsAndEscapeWork()
	{
		EnterLevel(2);
		Do("wait 3", "tap restart", "wait 1");
		Assert.Equal("2", Application.loadedLevelName);
		Assert.True(Time.timeSinceLevelLoad < 1);
		Do("tap levels", "wait 1");
		Assert.Equal("levels", Application.loadedLevelName);
		// Escape inside a level must return to the level select, not the menu.
		Do("tap 1", "wait 1", "key escape", "wait 1");
		Assert.Equal("levels", Application.loadedLevelName);
		Assert.DoesNotContain("ad shown", Printed());
	}

	[Fact]
	public void TurtleWalksTogglesSpeedAndHides()
	{
		EnterLevel(2, ("opened", 4));
		Printed();
		// Before level 4 is opened, the tap must only print that speedToggle is off screen, and
		// the turtle walks 0.8 units a second.
		Do("tap speedToggle");
		Assert.Contains("speedToggle is off screen", Printed());
		float x = At("turtle").x;
		Do("wait 1");
		Assert.Equal(0.8, At("turtle").x - x, 2);

		// Level 4 brings the speed toggle out, for good.
		Do("tap levels", "wait 1", "tap 4", "wait 1", "tap speedToggle", "wait 1");
		Assert.Equal("speed_2", Texture("speedToggle"));
		// At the doubled speed the turtle animation starts at frame 17 and the turtle covers 1.6
		// units a second.
		Assert.Equal(17, Get<spriteAnimation>("turtle").start);
		x = At("turtle").x;
		Do("wait 1");
		Assert.Equal(1.6, At("turtle").x - x, 2);
		// Tapping the turtle must stop it and disable its head collider.
		Do("tap turtle", "wait 1");
		x = At("turtle").x;
		Do("wait 1");
		Assert.Equal(x, At("turtle").x);
		Assert.False(Get<Collider>("head").enabled);
		Do("tap levels", "wait 1", "tap 5", "wait 1");
		Assert.Equal(1, At("speedToggle").y);
	}

	[Fact]
	public void TurnReversesTheTurtleStandingOnIt()
	{
		EnterLevel(2);
		Do("tap turn");
		Assert.Contains("sound turn", Printed());
		// Tapping the turn plays its sound and animation even before the turtle stands on it.
		Assert.False(Get<spriteAnimation>("turn").IsPaused());
		WaitUntil(() => At("turtle").x > -6.2f);
		Do("tap turn", "wait 1");
		// The colliders object must turn 180 degrees about y, and the turtle then walks back at
		// 0.8 units a second.
		Assert.Equal(180, Get<Transform>("colliders").rotation.eulerAngles.y);
		float x = At("turtle").x;
		Do("wait 1");
		Assert.Equal(-0.8, At("turtle").x - x, 2);
	}

	[Fact]
	public void SpringThrowsUpWhatStandsOnIt()
	{
		EnterLevel(2);
		WaitUntil(() => At("turtle").x > -3.2f);
		Do("tap spring");
		Assert.Contains("sound spring", Printed());
		Assert.False(Get<spriteAnimation>("spring").IsPaused());
		// The spring must leave the turtle's vertical velocity at exactly 10.
		Assert.Equal(10, Get<Rigidbody>("turtle").velocity.y);
	}

	[Fact]
	public void PressurePlateSinksAndMovesThePlatformWhileStoodOn()
	{
		EnterLevel(2);
		WaitUntil(() => At("turtle").x > -0.3f);
		Do("wait 0.4");
		// 0.4 seconds after the turtle reaches the plate, the plate button must sink to -2.54 and
		// platform1 rise to 2; once the turtle has passed, they return to -2.45 and 1.
		Assert.Equal(-2.54, At("plateButton").y, 3);
		Assert.Equal(2, At("platform1").y);
		WaitUntil(() => At("turtle").x > 1);
		Do("wait 0.4");
		Assert.Equal(-2.45, At("plateButton").y, 3);
		Assert.Equal(1, At("platform1").y);
		// The plate's on sound must print before its off sound.
		Assert.Matches("sound but_1_on[^$]*sound but_1_off", Printed());
	}

	[Fact]
	public void TapSwitchTogglesItsPlatformOnATapThatEndsOnIt()
	{
		EnterLevel(2);
		Do("tap switch", "wait 1");
		Assert.Equal(1.5, At("platform2").y, 3);
		Assert.Contains("sound button_2", Printed());
		// A press shows the switch's active texture, but a release over the dial is not a tap that
		// ends on the switch, so platform2 must stay put and the texture revert.
		Game.Press("switch");
		Assert.Equal("switch_active", Get<Renderer>("switch").material.mainTexture.name);
		Game.Release("dial");
		Do("wait 1");
		Assert.Equal(1.5, At("platform2").y, 3);
		Assert.Equal("switch", Get<Renderer>("switch").material.mainTexture.name);
		Do("tap switch", "wait 1");
		// A second full tap must toggle platform2 back to 0.
		Assert.Equal(0, At("platform2").y);
	}

	[Fact]
	public void DialTurnsAndMovesItsPlatforms()
	{
		EnterLevel(2);
		// Turning the dial 90 degrees must move platform3 down and platform4 up by a quarter unit
		// each.
		Do("turn dial 90");
		Assert.Equal(90, Get<Transform>("dial").rotation.eulerAngles.z, 2);
		Assert.Equal(-0.25, At("platform3").y, 3);
		Assert.Equal(0.25, At("platform4").y, 3);
	}

	[Fact]
	public void TutorialStepsFollowTapsOnTheirObjectsOrTheHand()
	{
		Start();
		// Without intro saved, play leads into level 1, where the tutorial's first step is checked
		// three seconds after load.
		Do("tap play", "wait 1", "wait 3");
		tutorial steps = Get<tutorial>("tutorial");
		GUIText text = Get<GUIText>("tutorialText");
		Material hand = Get<Renderer>("hand").material;
		Assert.Equal(steps.firstTextEN, text.text);
		Assert.Equal(1, text.material.color.a);
		Assert.Equal(steps.firstHandPosition, At("hand"));
		// Each step is read 1.5 seconds after the tap that advances it; the second step advances
		// on the turtle instead of the hand.
		Do("tap hand", "wait 1.5");
		Assert.Equal(steps.secondTextEN, text.text);
		Do("tap turtle", "wait 1.5");
		Assert.Equal(steps.thirdTextEN, text.text);
		Assert.Equal(steps.thirdHandPosition, At("hand"));
		Do("tap hand", "wait 1.5", "tap hand", "wait 1.5");
		Assert.Equal(steps.fifthTextEN, text.text);
		Assert.Equal(1, hand.color.a);
		// Tapping the hand on the fifth step must fade both the text and the hand to fully
		// transparent.
		Do("tap hand", "wait 1");
		Assert.Equal(0, text.material.color.a);
		Assert.Equal(0, hand.color.a);
	}

	[Fact]
	public void SceneChangesFadeAndSetTheMusic()
	{
		Start(("intro", 1));
		AudioSource music = Get<AudioSource>("music");
		GUITexture fade = Get<GUITexture>("sound_and_backgr");
		// Music stays at full volume on the menu and level select and drops to half in a level;
		// 0.2 seconds after play, the menu must still be loaded with the fade's alpha between 0.3
		// and 0.5.
		Assert.Equal(1, music.volume);
		Do("tap play", "wait 0.2");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.InRange(fade.color.a, 0.3f, 0.5f);
		Do("wait 0.2");
		Assert.Equal("levels", Application.loadedLevelName);
		Assert.Equal(1, music.volume);
		Do("tap 1", "wait 1");
		Assert.Equal(0.5f, music.volume);
		sound_and_backgr manager = Get<sound_and_backgr>("sound_and_backgr");
		// A score sound started in a level must stop when the level is left, and the music must
		// return to full volume.
		manager.SoundPlay("score");
		Assert.True(manager.score.isPlaying);
		Do("tap levels", "wait 1");
		Assert.False(manager.score.isPlaying);
		Assert.Equal(1, music.volume);
	}
}

/*
 * Scripted taps, turns and waits are run through levels, and each test then checks the scores,
 * labels, saved PlayerPrefs keys, positions, texture offsets and component flags that follow.
 * Several tests seed saved values through EnterLevel and change switch fields between actions to
 * reach a second branch in the same run.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : Play
{
	[Fact]
	public void SavedProgressOnlyGoesUp()
	{
		EnterLevel(2, ("opened", 5));
		Do("tap star1");
		// Each collected star adds 500 to ten points per PlayToEnd unit, so one star gives the
		// stored best.
		int best = PlayToEnd() * 10 + 500;
		Do("wait 3", "tap restart", "wait 1");
		Assert.Contains("ad shown", Printed());
		// The replay collects no stars and scores lower, so the best, the saved score and the star
		// count must all keep their first-run values.
		int again = PlayToEnd() * 10;
		Do("wait 3");
		Assert.Equal("score: " + again, Text("score"));
		Assert.Equal("highScore: " + best, Text("highScore"));
		Assert.Equal(best, PlayerPrefs.GetInt("score_2"));
		Assert.Equal(1, PlayerPrefs.GetInt("stars_2"));
		Assert.Equal(5, PlayerPrefs.GetInt("opened"));
	}

	[Fact]
	public void ThreeStarsBringTheBalloons()
	{
		EnterLevel(2);
		Do("tap star1", "tap star2", "tap star3");
		// Three stars add 1500, which is three times the single-star bonus seen in the first test.
		int score = PlayToEnd() * 10 + 1500;
		Do("wait 3.5");
		Assert.Equal("score: " + score, Text("score"));
		Assert.True(GameObject.Find("balloons(Clone)"));
		Assert.Contains("sound stars_3", Printed());
		Assert.True(Get<ParticleSystem>("particle3").isPlaying);
		Assert.Equal(new[] { 1, 16 }, new[] { Get<spriteAnimation>("stars").start, Get<spriteAnimation>("stars").end });
	}

	[Fact]
	public void EveryThirdCountedWinSetsTheRatePromptAndPendingOnesDoNotCount()
	{
		EnterLevel(2, ("levelCounter", 2));
		PlayToEnd();
		// A seeded counter of 2 plus this win reaches the third win, so the counter resets to 0
		// and show_rate becomes 1.
		Assert.Equal(0, PlayerPrefs.GetInt("levelCounter"));
		Assert.Equal(1, PlayerPrefs.GetInt("show_rate"));
		Do("wait 1", "tap restart", "wait 1");
		PlayToEnd();
		// While the prompt is pending, this second win leaves the counter at 0 instead of raising
		// it to 1.
		Assert.Equal(0, PlayerPrefs.GetInt("levelCounter"));
		Do("wait 1", "tap levels", "wait 1", "tap back", "wait 2");
		Assert.Equal(0, At("rate").y);
		Assert.Equal(2, Regex.Matches(Printed(), "ad shown").Count);
	}

	[Fact]
	public void SpriteFramesRunAcrossThenDownTheSheet()
	{
		EnterLevel(2);
		Material turn = Get<Renderer>("turn").material;
		// The left turn is frames 5 to 9 of four columns: row 2 from its first column, then row 3.
		Do("tap turn");
		// With four columns, each column step adds 0.25 to x and each row step subtracts 0.25 from
		// y.
		Assert.Equal(new Vector2(0, -0.25f), turn.mainTextureOffset);
		Do("wait 0.1");
		Assert.Equal(new Vector2(0.25f, -0.25f), turn.mainTextureOffset);
		Do("wait 0.4");
		Assert.Equal(new Vector2(0, -0.5f), turn.mainTextureOffset);
		Assert.True(Get<spriteAnimation>("turn").IsPaused());
	}

	[Fact]
	public void HiddenTurtleComesOutAtItsLastSpeedAndIgnoresTapsWhileAnimating()
	{
		EnterLevel(4);
		// The second quick tap comes while the turtle is still animating, so only the first one
		// has any effect.
		Do("tap speedToggle", "wait 0.5", "tap turtle", "tap turtle", "wait 1");
		Assert.Equal("speed_2", Texture("speedToggle"));
		float x = At("turtle").x;
		Do("wait 1");
		Assert.Equal(x, At("turtle").x);
		Do("tap turtle", "wait 1.5");
		Assert.True(Get<Collider>("head").enabled);
		x = At("turtle").x;
		Do("wait 1");
		// One second at the restored speed moves the turtle 1.6 units, checked to two decimals.
		Assert.Equal(1.6, At("turtle").x - x, 2);
	}

	[Fact]
	public void SwitchesRefuseWhileTheTurtleIsUnderTheirPlatforms()
	{
		EnterLevel(2);
		WaitUntil(() => At("turtle").x > 2.6f);
		Do("tap switch", "wait 0.5");
		Assert.Equal(0, At("platform2").y);
		// Clearing canDisable lets the same tap raise platform2 to 1.5.
		Get<switch2>("switch").canDisable = false;
		Do("tap switch", "wait 0.5");
		Assert.Equal(1.5, At("platform2").y, 3);

		WaitUntil(() => At("turtle").x > 5.6f);
		Do("turn dial 90");
		Assert.Equal(0, At("platform3").y);
		Assert.Equal(0, At("platform4").y);
		Get<switch3>("dial").check = false;
		Do("turn dial 90");
		Assert.Equal(-0.25, At("platform3").y, 3);
	}

	[Fact]
	public void DialMovesAreClampedAndFollowTheDirection()
	{
		EnterLevel(2);
		Do("turn dial 360", "turn dial 360", "turn dial 360");
		// Three full turns overshoot, so each platform stops at its limit, -1 and 1.
		Assert.Equal(-1, At("platform3").y);
		Assert.Equal(1, At("platform4").y);

		// Direction X moves the first platform along x, up to maxPosition1.
		switch3 dial = Get<switch3>("dial");
		dial.direction1 = direction.X;
		dial.maxPosition1 = 6.3f;
		// A negative turn with direction X moves platform3 along x until maxPosition1 clamps it at
		// 6.3, and y stays at -1.
		Do("turn dial -180");
		Assert.Equal(new Vector3(6.3f, -1, 0), At("platform3"));
	}

	[Fact]
	public void PressurePlateOnceAndToStart()
	{
		// toStart false: leaving lifts the button but leaves the platform.
		EnterLevel(2);
		Get<switch1>("plate").toStart = false;
		WaitUntil(() => At("turtle").x > 1.5f);
		Assert.Equal(-2.45, At("plateButton").y, 3);
		Assert.Equal(2, At("platform1").y);

		// once: leaving changes nothing.
		Do("tap restart", "wait 1");
		Get<switch1>("plate").once = true;
		WaitUntil(() => At("turtle").x > 1.5f);
		// With once set, the button stays at -2.54 after the turtle leaves instead of rising to
		// -2.45.
		Assert.Equal(-2.54, At("plateButton").y, 3);
		Assert.Equal(2, At("platform1").y);
	}
}

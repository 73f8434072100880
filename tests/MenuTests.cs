/*
 * Checks the main menu through Play's commands. It covers first-run settings, the kept sound
 * manager, the play button's press effect and the intro, the sliding settings buttons, the sound
 * and language toggles, exit, share links and the rate prompt. Several tests call Game.Start again
 * within one test, restarting the game over the preferences already saved.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void StartMakesOneKeptSoundManagerAndSavesTheFirstRunSettings()
	{
		// Application.systemLanguage reads the current culture, so ru-RU must make the first run
		// save lang 1, with sound saved as 1.
		CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
		Start(("intro", 1));
		GameObject manager = GameObject.Find("sound_and_backgr");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("lang"));
		Do("tap play", "wait 1", "tap back", "wait 1");
		Assert.Equal("menu", Application.loadedLevelName);
		// Returning to the menu must keep the very same sound manager object, and the ad must be
		// requested only once across both menu visits.
		Assert.Same(manager, GameObject.Find("sound_and_backgr"));
		Assert.Single(Regex.Matches(Printed(), "ad requested"));

		// Only the first run chooses the language.
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		Game.Start();
		Assert.Equal(1, PlayerPrefs.GetInt("lang"));
		PlayerPrefs.DeleteAll();
		// With the preferences cleared, the en-US culture must give lang 0.
		Game.Start();
		Assert.Equal(0, PlayerPrefs.GetInt("lang"));
	}

	[Fact]
	public void PlayShowsTheIntroTheFirstTimeThenTheLevelSelect()
	{
		Start();
		GUITexture play = Get<GUITexture>("play");
		// Pressed, play grows from 160 to 176 pixels wide and its red drops from 0.5 to 0.35;
		// release restores both.
		Game.Press("play");
		Game.Wait(0.2f);
		Assert.Equal(176, play.pixelInset.width, 3);
		Assert.Equal(0.35, play.color.r, 3);
		Game.Release("play");
		Game.Wait(0.2f);
		Assert.Equal(160, play.pixelInset.width, 3);
		Assert.Equal(0.5, play.color.r, 3);
		Do("wait 1");
		// The first play shows intro.mp4 and enters level 1 directly, saving intro 1; afterwards
		// play goes to the level select with no movie.
		Assert.Equal("1", Application.loadedLevelName);
		Assert.Contains("movie intro.mp4", Printed());
		Assert.Equal(1, PlayerPrefs.GetInt("intro"));

		Do("tap levels", "wait 1", "tap back", "wait 1", "tap play", "wait 1");
		Assert.Equal("levels", Application.loadedLevelName);
		Assert.DoesNotContain("movie", Printed());
	}

	[Fact]
	public void SettingsSlideTheLanguageAndSoundButtonsOutAndBack()
	{
		Start();
		// A tap on sound 0.4 seconds into the slide must be ignored, leaving sound at 1.
		Do("tap settings", "wait 0.4", "tap sound");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Do("wait 1");
		// Fully out, sound sits at y 112 and lang at 184, each 32 below 144 and 216; slid back,
		// sound is at 16, and a tap there must change nothing.
		Assert.Equal(144 - 32, Get<GUITexture>("sound").pixelInset.y, 3);
		Assert.Equal(216 - 32, Get<GUITexture>("lang").pixelInset.y, 3);
		Do("tap sound");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Do("tap settings", "wait 1");
		Assert.Equal(48 - 32, Get<GUITexture>("sound").pixelInset.y, 3);
		Do("tap sound");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
	}

	[Fact]
	public void SoundTogglesMusicEffectsAndIcon()
	{
		Start();
		AudioSource music = Get<AudioSource>("music");
		Do("tap settings", "wait 1", "tap sound");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		// Turning sound off mutes the music, swaps the icon and silences the click that tapping
		// lang otherwise prints.
		Assert.True(music.mute);
		Assert.Equal("sound_off", Texture("sound"));
		Printed();
		Do("tap lang");
		Assert.DoesNotContain("sound click", Printed());
		Do("tap sound");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.False(music.mute);
		Assert.Equal("sound_on", Texture("sound"));
		Printed();
		Do("tap lang");
		Assert.Contains("sound click", Printed());
	}

	[Fact]
	public void LanguageTogglesAndTheLevelsFollowIt()
	{
		Start();
		Do("tap settings", "wait 1", "tap lang");
		Assert.Equal(1, PlayerPrefs.GetInt("lang"));
		Assert.Equal("ru", Texture("lang"));
		Do("tap play", "wait 1");
		// With lang 1, the level must show Russian button labels, score prefix and tutorial text.
		Assert.Equal("заново", Text("restartText"));
		Assert.Equal("уровни", Text("levelsText"));
		Assert.StartsWith("время: ", Text("score"));
		Assert.Equal(Get<tutorial>("tutorial").firstTextRU, Text("tutorialText"));
		Do("tap levels", "wait 1", "tap back", "wait 1", "tap settings", "wait 1", "tap lang");
		Assert.Equal(0, PlayerPrefs.GetInt("lang"));
		Assert.Equal("en", Texture("lang"));
	}

	[Fact]
	public void ExitQuits()
	{
		Start();
		// Tapping exit must make Game.Run return false, with quit as the last printed line.
		Assert.False(Game.Run("tap exit"));
		Assert.EndsWith("quit\n", Printed().Replace("\r", ""));
	}

	[Fact]
	public void ShareButtonsOpenTheirUrlsInTheChosenLanguage()
	{
		Start();
		// The four share buttons must open VK, Twitter, Facebook and Odnoklassniki share links in
		// that order, the VK title and description in Latin letters.
		Do("tap vk", "tap twitter", "tap facebook", "tap ok");
		string[] urls = Printed().Split('\n').Where(l => l.StartsWith("url ")).ToArray();
		Assert.Equal(4, urls.Length);
		Assert.StartsWith("url http://vk.com/share.php?url=", urls[0]);
		Assert.Matches("&title=[A-Za-z].*&description=[A-Za-z]", urls[0]);
		Assert.StartsWith("url https://twitter.com/share?url=", urls[1]);
		Assert.StartsWith("url https://www.facebook.com/sharer.php?p[title]=", urls[2]);
		Assert.StartsWith("url http://www.odnoklassniki.ru/dk?st.cmd=addShare", urls[3]);
		// After switching to Russian, the VK title and description and the Twitter text must begin
		// with Cyrillic letters.
		Do("tap settings", "wait 1", "tap lang", "tap vk", "tap twitter");
		urls = Printed().Split('\n').Where(l => l.StartsWith("url ")).ToArray();
		Assert.Matches("&title=[А-я].*&description=[А-я]", urls[0]);
		Assert.Matches("&text=[А-я]", urls[1]);
	}

	[Fact]
	public void RatePromptSlidesInAndLaterHidesIt()
	{
		Start(("show_rate", 1));
		// With show_rate set, the prompt slides from y 1.1 to 0 while the other GUI moves to -1.1;
		// later slides both back, saves later and clears show_rate.
		Do("wait 0.4");
		Assert.Equal(1.1, At("rate").y, 3);
		Do("wait 1");
		Assert.Equal(0, At("rate").y);
		Assert.Equal(-1.1, At("otherGUI").y, 3);
		Do("tap later", "wait 1");
		Assert.Equal("later", PlayerPrefs.GetString("when_show_rate"));
		Assert.Equal(0, PlayerPrefs.GetInt("show_rate"));
		Assert.Equal(1.1, At("rate").y, 3);
		Assert.Equal(0, At("otherGUI").y);
	}

	[Fact]
	public void RatePromptAnswers()
	{
		// The rate button opens the store and leaves the prompt to come again.
		Start(("show_rate", 1));
		Do("wait 1.5", "tap rate_button", "wait 1");
		Assert.Contains("url https://play.google.com/store/apps/details?id=", Printed());
		Assert.Equal(1.1, At("rate").y, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("show_rate"));

		// Escape closes it as "later".
		Game.Start();
		Do("wait 1.5", "key escape");
		Assert.False(Engine.HasQuit);
		Assert.Equal("later", PlayerPrefs.GetString("when_show_rate"));

		// "never" and rating hide it for good; then Escape quits.
		PlayerPrefs.SetInt("show_rate", 1);
		Game.Start();
		Do("wait 1.5", "tap never");
		Assert.Equal("never", PlayerPrefs.GetString("when_show_rate"));
		PlayerPrefs.SetString("when_show_rate", "");
		Game.Start();
		Printed();
		Do("wait 1.5", "tap bd");
		Assert.Contains("url https://play.google.com/store/apps/details?id=", Printed());
		Assert.Equal("never", PlayerPrefs.GetString("when_show_rate"));
		Game.Start();
		Do("wait 1.5");
		// Once never is saved, the prompt must stay at y 1.1 after 1.5 seconds.
		Assert.Equal(1.1, At("rate").y, 3);
		Do("key escape");
		Assert.True(Engine.HasQuit);
	}
}

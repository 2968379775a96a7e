/*
 * Runs xUnit tests that build StartScene through Scene.Load and drive it with Program.Run
 * commands. They check panel visibility, transform positions, preferences and what the stubs write
 * to the console. The constructor redirects Console into log, empties PlayerPrefs, resets time
 * scale and score, and loads online, so each test starts from the same static state. Count tallies
 * substrings in that log, which is how ad calls, alerts, links and sounds are checked.
 */
using System;
using System.IO;
using ChartboostSDK;
using UnityEngine;
using Xunit;

// One class, so tests never share the game's static state at once. Each builds StartScene through
// the example and plays it with the start's own commands.
public class UIManagerTests
{
	StringWriter log = new StringWriter();
	UIManager ui;
	
	public UIManagerTests()
	{
		Console.SetOut(log);
		// DeleteAll empties the in-memory table, after first loading any saved file, so progress
		// from an earlier test does not carry over.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
		BikeController.score = 0;
		Load(true);
	}
	
	void Load(bool online)
	{
		Application.internetReachability = online ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.NotReachable;
		Application.platform = RuntimePlatform.Android;
		ui = Scene.Load();
	}
	
	static void Run(params string[] lines)
	{
		foreach(string line in lines)
		{
			Program.Run(line);
		}
	}
	
	void PlayLevel(int level)
	{
		// Rounding 6 / (1/60) gives 360 frames, counting Run's closing one, for the level load to
		// finish.
		Run("OnLevelSelect Level" + level, "wait 6");
		Assert.Equal("Level" + level, Application.loadedLevelName);
	}
	
	static bool Shown(Component component)
	{
		return component.gameObject.activeSelf;
	}
	
	static bool Locked(GameObject level)
	{
		return level.transform.GetChild(1).gameObject.activeSelf;
	}
	
	int Count(string text)
	{
		// The number of split pieces minus one is the count of non-overlapping occurrences: "x a
		// x" split on "x" gives three pieces, so 2.
		return log.ToString().Split(text).Length - 1;
	}
	
	[Fact]
	public void StartUp()
	{
		// The test expects startup to write defaults: bike 0, slider 0.5 and SOUND ON.
		Assert.Equal(0, PlayerPrefs.GetInt("BikeCounter"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SliderValue"));
		Assert.Equal(0.5f, ui.menuSlider.value);
		Assert.Equal(0.5f, ui.Temp.value);
		Assert.Equal("ON", PlayerPrefs.GetString("SOUND"));
		Assert.False(Locked(ui.Levels[0]));
		Assert.All(ui.Levels[1..], level => Assert.True(Locked(level)));
		Assert.False(Shown(ui.leftArrow));
		Assert.Equal(1, Count("cacheInterstitial Default"));
		Assert.Equal(1, Count("cacheInterstitial GameOver"));
		Assert.Equal(1, Count("showInterstitial Default"));
		
		PlayerPrefs.SetInt("LevelCompleted", 3);
		Load(true);
		// The test expects LevelCompleted 3 to open levels 1 to 4; Levels[3] is level 4.
		Assert.Equal(4, Array.FindAll(ui.Levels, level => !Locked(level)).Length);
		Assert.False(Locked(ui.Levels[3]));
	}
	
	[Fact]
	public void OfflineStartAndLinksMakeNoAdCall()
	{
		log.GetStringBuilder().Clear();
		Load(false);
		Run("OnMoreGames", "OnLevelSelect Level1", "wait 6", "OnGameComplete");
		Assert.DoesNotContain("Chartboost", log.ToString());
		Assert.DoesNotContain("Mobilecore", log.ToString());
	}
	
	[Fact]
	public void LevelScreen()
	{
		Run("OnPlay", "wait 2");
		Assert.True(Shown(ui.levelPanel));
		// OnPlay plus wait 2 runs 121 frames. By then home is expected at -1000 and the level
		// panel at 0, while upgrades sits back at y -500 with delay 0.8.
		Assert.Equal(new Vector3(-1000, 0, 0), ui.homePanel.transform.localPosition);
		Assert.Equal(Vector3.zero, ui.levelPanel.transform.localPosition);
		Assert.Equal(new Vector3(0, -500, 0), ui.upgrades.localPosition);
		Assert.Equal(0.8f, ui.upgrades.GetComponent<TweenPosition>().delay);
		
		// If the tweens start on the Escape frame, 67 frames (about 1.12 s) are still short of the
		// 1.2 s delay. After the later wait, 157 frames (about 2.62 s) pass the delay plus the
		// one-second duration.
		Run("Escape", "wait 1.1");
		Assert.Equal(Vector3.zero, ui.homePanel.transform.localPosition);
		Assert.Equal(new Vector3(0, -500, 0), ui.upgrades.localPosition);
		Assert.Equal(1.2f, ui.upgrades.GetComponent<TweenPosition>().delay);
		Run("wait 1.5");
		Assert.Equal(new Vector3(1000, 0, 0), ui.levelPanel.transform.localPosition);
		Assert.Equal(Vector3.zero, ui.upgrades.localPosition);
	}
	
	[Fact]
	public void LevelPages()
	{
		// Each right arrow is expected to move the scroll view 1000 to the left, and SpringPanel
		// settles on its target within two seconds.
		Run("OnRightArrow", "wait 2");
		Assert.Equal(-1000f, ui.levelScrollView.transform.localPosition.x);
		Assert.True(Shown(ui.leftArrow) && Shown(ui.rightArrow));
		Run("OnRightArrow", "OnRightArrow", "wait 2");
		Assert.Equal(-3000f, ui.levelScrollView.transform.localPosition.x);
		Assert.False(Shown(ui.rightArrow));
		Run("OnLeftArrow", "OnLeftArrow", "OnLeftArrow", "wait 2");
		Assert.Equal(0f, ui.levelScrollView.transform.localPosition.x);
		Assert.False(Shown(ui.leftArrow));
		Assert.True(Shown(ui.rightArrow));
	}
	
	[Fact]
	public void PlayALevel()
	{
		Run("OnLevelSelect Level1");
		Assert.True(Shown(ui.loadingpanel));
		Run("wait 6");
		Assert.Equal(1f, ui.loadingSlider.value);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.False(Shown(ui.mainPanel) || Shown(ui.homePanel) || Shown(ui.levelPanel) || Shown(ui.loadingpanel));
		Assert.True(Shown(ui.inGamePlayPanel));
		Assert.Equal("Level 1", ui.levelDisplay.text);
		Assert.Equal("0/10", ui.collectedCoins.text);
		Assert.Equal(0, BikeController.coinsCollected);
		Assert.True(SoundManger.instance.engine.isPlaying);
		Assert.True(Shown(ui.instructionPanel));
		Assert.True(UIManager.isGameStart);
		
		Run("OnMenu", "OnLevelSelect Level1", "wait 6");
		// ui is stale after OnMenu reloads StartScene, so the new UIManager.instance is checked;
		// the instructions are expected only on the first play.
		Assert.False(Shown(UIManager.instance.instructionPanel));
	}
	
	[Fact]
	public void LockedLevelTapDoesNothing()
	{
		Run("OnLevelSelect Level2", "wait 6");
		Assert.False(Shown(ui.loadingpanel));
		Assert.Equal("StartScene", Application.loadedLevelName);
	}
	
	[Fact]
	public void ScoreDisplay()
	{
		BikeController.score = 120;
		// An empty command sends nothing and runs one frame, giving UIManager an update in which
		// to show the score.
		Run("");
		Assert.Equal("120", ui.scoreDisplay.text);
	}
	
	[Fact]
	public void Pause()
	{
		PlayLevel(1);
		Run("OnPause");
		Assert.True(Shown(ui.pausePanel));
		// Engine.Frame multiplies by this scale, so each paused frame advances about 1.7e-8 s of
		// game time.
		Assert.Equal(0.000001f, Time.timeScale);
		Run("OnContinue");
		Assert.Equal(1f, Time.timeScale);
		
		// The test expects a second Escape straight after the first to leave the pause panel open,
		// and one after 1.1 s to close it.
		Run("Escape", "Escape");
		Assert.True(Shown(ui.pausePanel));
		Run("wait 1.1", "Escape");
		Assert.False(Shown(ui.pausePanel));
		Assert.True(Shown(ui.inGamePlayPanel));
		Assert.Equal(1f, Time.timeScale);
		Run("Escape", "wait 1.1", "OnContinue", "Escape");
		Assert.True(Shown(ui.pausePanel));
	}
	
	[Fact]
	public void CompleteLevel()
	{
		PlayLevel(1);
		BikeController.score = 2101;
		Run("OnGameComplete");
		Assert.False(Shown(ui.inGamePlayPanel));
		Assert.Equal(1f, ui.levelCompletePanel.alpha);
		Assert.True(Shown(ui.MoreGamesParticle.transform));
		// The score label is expected to count up from 40 to 2101 within three seconds.
		Assert.Equal("40", LevelComplete.instance.score.text);
		Run("wait 3");
		Assert.Equal("2101", LevelComplete.instance.score.text);
		Assert.All(LevelComplete.instance.stars, star => Assert.Equal(Vector3.one, star.transform.GetChild(0).localScale));
		Assert.Equal(3, Count("Play StarSound"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelCompleted"));
		// Best stars are stored under the level's name, and LevelCompleted 1 unlocks level 2.
		Assert.Equal(3, PlayerPrefs.GetInt("Level1"));
		Assert.False(Locked(ui.Levels[1]));
		Run("OnGameComplete", "wait 3");
		Assert.Equal(1, Count("showInterstitial GameOver"));
		Assert.True(ui.NextlevelButton.activeSelf);
	}
	
	[Fact]
	public void NextLevel()
	{
		PlayLevel(1);
		BikeController.score = 1001;
		Run("OnGameComplete", "wait 2");
		Assert.Equal(Vector3.one, LevelComplete.instance.stars[0].transform.GetChild(0).localScale);
		Run("OnNextLevel");
		Assert.Equal(Vector3.zero, LevelComplete.instance.stars[0].transform.GetChild(0).localScale);
		Assert.True(Shown(ui.loadingpanel));
		Run("wait 6");
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal("Level 2", ui.levelDisplay.text);
		Assert.True(Shown(ui.inGamePlayPanel));
	}
	
	[Fact]
	public void LastLevelHasNoNextButton()
	{
		PlayerPrefs.SetInt("LevelCompleted", 39);
		// LevelCompleted 39 opens level 40, the last scene, which is expected to have no
		// next-level button.
		Load(true);
		PlayLevel(40);
		Run("OnGameComplete");
		Assert.False(ui.NextlevelButton.activeSelf);
	}
	
	[Fact]
	public void DataManagerKeepsProgressAndBestStars()
	{
		// Reached 5 with 3 stars on Level2 saves 3, which beats the default 0, but leaves progress
		// alone since 2 < 5. A later 1 star does not beat 3.
		Assert.Equal(5, DataManager.OnLevelComplete(5, "Level2", 3));
		Assert.Equal(5, DataManager.OnLevelComplete(5, "Level2", 1));
		Assert.False(PlayerPrefs.HasKey("LevelCompleted"));
		Assert.Equal(3, PlayerPrefs.GetInt("Level2"));
		// Level5 reaches 5, so LevelCompleted becomes 5 and the reached level 6. OnStart then
		// unlocks buttons 0 to 5 but keeps Levels[6], level 7, locked.
		Assert.Equal(6, DataManager.OnLevelComplete(5, "Level5", 2));
		Assert.Equal(5, PlayerPrefs.GetInt("LevelCompleted"));
		Assert.False(Locked(ui.Levels[5]));
		Assert.True(Locked(ui.Levels[6]));
	}
	
	[Fact]
	public void GameOverAndRespawn()
	{
		PlayLevel(1);
		Run("OnGameOver");
		Assert.True(Shown(ui.gameOverPanel));
		Assert.False(Shown(ui.inGamePlayPanel));
		GameObject bike = GameManager.instance.bikes[0];
		Run("OnRepos");
		// Respawning with bike 0 is expected to hide ragdoll 0, show ragdoll 1 and put bike 0 at
		// the start point. Play resumes only 0.8 s later.
		Assert.False(BikeController.instance.characterRagdoll[0].activeSelf);
		Assert.True(BikeController.instance.characterRagdoll[1].activeSelf);
		Assert.False(Shown(ui.gameOverPanel));
		Assert.True(Shown(ui.inGamePlayPanel));
		Assert.True(bike.activeSelf);
		Assert.Equal(GameManager.instance.startPoint.localPosition, bike.transform.localPosition);
		Assert.False(UIManager.isGameStart);
		Run("wait 0.8");
		Assert.True(UIManager.isGameStart);
	}
	
	[Fact]
	public void Replay()
	{
		PlayLevel(1);
		Run("OnPause", "OnReplay");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown(ui.fadepanel));
		Assert.False(Shown(ui.pausePanel));
		// Cleared here so that the later true shows the replay restarted play.
		UIManager.isGameStart = false;
		float top = 0f;
		// 180 one-frame commands span three seconds, and top keeps the peak alpha, so the fade
		// must reach 1 and then return to 0.
		for(int i=0; i<180; i++)
		{
			Run("");
			top = Math.Max(top, ui.fadepanel.alpha);
		}
		Assert.Equal(1f, top);
		Assert.Equal(0f, ui.fadepanel.alpha);
		Assert.True(Shown(ui.inGamePlayPanel));
		Assert.True(UIManager.isGameStart);
	}
	
	[Fact]
	public void MenuAndReset()
	{
		PlayLevel(1);
		BikeController.score = 1001;
		Run("OnGameComplete", "wait 2", "OnPause");
		GameObject star = LevelComplete.instance.stars[0].transform.GetChild(0).gameObject;
		Assert.Equal(Vector3.one, star.transform.localScale);
		// OnMenu is expected to reset star scale and time scale even while paused, and to reload
		// StartScene with a new UIManager.
		Run("OnMenu");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Vector3.zero, star.transform.localScale);
		Assert.Equal(0, Application.loadedLevel);
		Assert.NotSame(ui, UIManager.instance);
		Assert.True(Shown(UIManager.instance.homePanel));
		Assert.False(Locked(UIManager.instance.Levels[1]));
		
		ui = UIManager.instance;
		Run("OnReset");
		Assert.Equal("StartScene", Application.loadedLevelName);
		Assert.NotSame(ui, UIManager.instance);
	}
	
	[Fact]
	public void SettingsAndSound()
	{
		Run("OnSetting");
		Assert.True(ui.setting.activeSelf);
		Assert.False(ui.home.activeSelf);
		// OFF names an object, so Program.Run passes it as UIButton.current with a null value.
		Run("OnSoundOnOff OFF");
		Assert.Equal("OFF", PlayerPrefs.GetString("SOUND"));
		Run("Escape");
		Assert.True(ui.home.activeSelf);
		Assert.False(ui.setting.activeSelf);
		// With SOUND OFF, neither this star sound nor the level's engine sound plays.
		SoundManger.instance.StarSound();
		PlayLevel(1);
		Assert.False(SoundManger.instance.engine.isPlaying || SoundManger.instance.star.isPlaying);
		// ON is found although the setting object is inactive, because the stub's Find checks only
		// the button's own flag.
		Run("OnSoundOnOff ON");
		Assert.Equal("ON", PlayerPrefs.GetString("SOUND"));
	}
	
	[Fact]
	public void Sliders()
	{
		ui.menuSlider.value = 0.3f;
		Run("");
		// One frame is expected to copy the slider into SliderValue; the in-game Temp slider
		// writes the same key.
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("SliderValue"));
		PlayLevel(1);
		ui.Temp.value = 0.7f;
		Run("");
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("SliderValue"));
		Load(true);
		Assert.Equal(0.7f, ui.menuSlider.value);
	}
	
	[Fact]
	public void Help()
	{
		Run("OnHelp");
		Assert.False(Shown(ui.homePanel));
		Assert.True(Shown(ui.instructionPanel) && ui.instructionPanel.transform.GetChild(1).gameObject.activeSelf);
		Run("OnHelpback");
		Assert.True(Shown(ui.homePanel));
		Assert.False(Shown(ui.instructionPanel) || ui.instructionPanel.transform.GetChild(1).gameObject.activeSelf);
	}
	
	[Fact]
	public void Bikes()
	{
		Run("OnupGrade");
		Assert.True(Shown(ui.bikeSelectionPanel));
		Assert.False(Shown(ui.homePanel) || Shown(ui.bikeLeftArrow));
		Run("OnRightArrowBike", "OnRightArrowBike", "wait 1.1");
		// Two taps in a row move only one bike; the second is expected to be ignored while the
		// first slide runs.
		Assert.Equal(1, ui.bikeCounter);
		Assert.Equal(0f, ui.Bikes[1].localPosition.x);
		Assert.True(Shown(ui.bikeLeftArrow));
		Run("OnSelectBike");
		Assert.Equal(1, PlayerPrefs.GetInt("BikeCounter"));
		Assert.True(Shown(ui.homePanel));
		Assert.False(Shown(ui.bikeSelectionPanel));
	}
	
	[Fact]
	public void LockedBikes()
	{
		Run("OnupGrade");
		for(int i=0; i<5; i++)
		{
			Run("OnRightArrowBike", "wait 1.1");
		}
		Assert.True(ui.LockedSprite.activeSelf && ui.SelectionLabels[0].enabled);
		Run("OnSelectBike");
		Assert.Equal(1, Count("Alert"));
		Assert.True(Shown(ui.bikeSelectionPanel));
		Run("alert Not Now", "wait 2.1");
		Assert.Equal(0, Count("E-mail"));
		Assert.True(ui.LockedSprite.activeSelf);
		// Counting from the Yes frame, 115 frames (about 1.92 s) come before the unlock and 127
		// frames (about 2.12 s) come after it.
		Run("alert Yes", "wait 1.9");
		Assert.Equal(1, Count("E-mail"));
		Assert.True(ui.LockedSprite.activeSelf);
		Run("wait 0.2");
		Assert.False(ui.LockedSprite.activeSelf);
		Assert.Equal(5, PlayerPrefs.GetInt("BikeCounter"));
		
		Run("OnRightArrowBike", "wait 1.1");
		Assert.True(ui.LockedSprite.activeSelf && ui.SelectionLabels[1].enabled);
		Assert.False(Shown(ui.bikeRightArrow));
		Run("OnSelectBike");
		Assert.Equal(1, Count("OpenURL https://www.facebook.com/"));
		Assert.False(ui.LockedSprite.activeSelf);
		Assert.Equal(6, PlayerPrefs.GetInt("BikeCounter"));
		
		Run("OnRepos");
		Assert.False(BikeController.instance.characterRagdoll[1].activeSelf);
		Assert.True(GameManager.instance.bikes[6].activeSelf);
		Run("OnMenu", "OnLevelSelect Level1", "wait 6", "OnGameOver", "OnRepos");
		// Ragdoll 1 is expected to stay hidden for bike 6, even after a menu trip and a new level.
		Assert.False(BikeController.instance.characterRagdoll[1].activeSelf);
	}
	
	[Fact]
	public void Links()
	{
		Run("OnReview", "OnPromoteGame", "OnMoreGames");
		Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/details?id=com.example.thisgame"));
		Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/details?id=com.example.promotedgame"));
		Assert.Equal(1, Count("showMoreApps HomeScreen"));
	}
	
	[Fact]
	public void Quit()
	{
		bool quit = false;
		Action quitting = () => quit = true;
		Application.quitting += quitting;
		Run("Escape", "wait 2.9");
		// The GameOver interstitial shows within 175 frames (about 2.92 s), but the quit comes
		// only by 187 frames (about 3.12 s).
		Assert.Equal(1, Count("showInterstitial GameOver"));
		Assert.False(quit);
		Run("wait 0.2");
		Assert.True(quit);
		
		quit = false;
		Load(false);
		Run("Escape", "wait 3.1");
		// The event is static, so the handler is removed before later tests load scenes.
		Application.quitting -= quitting;
		Assert.True(quit);
		Assert.DoesNotContain("Exception", log.ToString());
	}
	
	[Fact]
	public void Rewards()
	{
		BikeController.coinsCollected = 3;
		Run("reward 7");
		// The reward callback adds its amount: 3 + 7 = 10.
		Assert.Equal(10, BikeController.coinsCollected);
		
		PlayLevel(1);
		Run("OnGameOver", "onAppLovinEventReceived REWARDAPPROVEDINFO|10|coins");
		Assert.False(Shown(ui.gameOverPanel));
		Assert.True(Shown(ui.inGamePlayPanel));
		Assert.True(GameManager.instance.bikes[0].activeSelf);
		Run("wait 0.8");
		Assert.True(UIManager.isGameStart);
		// A non-numeric amount throws FormatException straight to the test, because Send passes
		// DoNotWrapExceptions and this call is outside Program.Run's catch.
		Assert.Throws<FormatException>(() => ui.gameObject.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO|ten|coins"));
	}
}

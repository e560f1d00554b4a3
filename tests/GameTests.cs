using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads scenes through the example's builders and plays frames through the engine stand-in.
public abstract class GameTest
{
	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		mainmenu.levleselect = false;
		mainmenu.currentlevel = 1;
		Scenes.Register();
	}

	/// <summary>
	/// LoadLevel only marks the scene as pending; this zero-length frame then clears the old scene
	/// and timers, runs the builder and starts the new scripts, but plays no Update for them yet.
	/// </summary>
	protected static T Load<T>(int scene)
	{
		Application.LoadLevel(scene);
		Engine.Frame(0);
		return Find<T>();
	}

	/// <summary>
	/// currentlevel is static and must be set before the load, as the level's values are already
	/// there right after Load (see LevelTableAndFirstLevelStartPanel); OnTextButtonclick then
	/// stands in for the start panel's tap.
	/// </summary>
	protected static gameplay Begin(int level)
	{
		mainmenu.currentlevel = level;
		gameplay game = Load<gameplay>(2);
		game.OnTextButtonclick();
		return game;
	}

	protected static T Find<T>() => Engine.scene.SelectMany(o => o.components).OfType<T>().First();

	/// <summary>
	/// The finally puts the real console back even when act throws, so later tests still print
	/// normally.
	/// </summary>
	protected static string Output(Action act)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			act();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}

public class MenuTests : GameTest
{
	[Fact]
	public void OpenShowsSavedProgress()
	{
		// A saved level 2 unlocks three buttons; Gun1 set to 1 hides the first lock, and sound 1
		// means muted.
		PlayerPrefs.SetInt("level", 2);
		PlayerPrefs.SetInt("Gun1", 1);
		PlayerPrefs.SetInt("coins", 300);
		PlayerPrefs.SetInt("sound", 1);
		mainmenu menu = Load<mainmenu>(0);
		Assert.True(menu.mainPanel.activeSelf);
		Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => menu.lvls.transform.GetChild(i).GetComponent<Button>().interactable));
		Assert.False(menu.lockButton1.activeSelf);
		Assert.True(menu.lockButton2.activeSelf);
		Assert.Equal("300", menu.ScoreText.text);
		Assert.Equal("300", menu.TotalCoins.text);
		Assert.Equal("soundOff", menu.soundBtn.GetComponent<Image>().sprite.name);
		Assert.True(AudioListener.pause);
	}

	[Fact]
	public void OpenAfterLastLevelEnablesAllButtonsAndFinishesStart()
	{
		PlayerPrefs.SetInt("level", 10);
		// Scene 1 with levleselect set is the way back from a finished level; the flag has to be
		// cleared once the menu has used it.
		mainmenu.levleselect = true;
		mainmenu menu = Load<mainmenu>(1);
		Assert.All(menu.lvls.transform.Cast<Transform>(), level => Assert.True(level.GetComponent<Button>().interactable));
		Assert.False(mainmenu.levleselect);
	}

	[Fact]
	public void EscapeOpensQuitOnlyFromMainPanel()
	{
		mainmenu menu = Load<mainmenu>(0);
		// keyDown is read during this frame and cleared at the frame's end, so each press is set
		// again before its frame.
		Input.keyDown = KeyCode.Escape;
		Engine.Frame(0.1f);
		Assert.True(menu.quitPanel.activeSelf);
		Assert.False(menu.mainPanel.activeSelf);
		menu.Buttons("quitNo");
		menu.Buttons("play");
		Input.keyDown = KeyCode.Escape;
		Engine.Frame(0.1f);
		Assert.True(menu.GunSelectionPanel.activeSelf);
		Assert.False(menu.quitPanel.activeSelf);
	}

	[Fact]
	public void PlayBackAndQuit()
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		mainmenu menu = Load<mainmenu>(0);
		menu.Buttons("play");
		Assert.True(menu.GunSelectionPanel.activeSelf);
		menu.Buttons("back");
		Assert.True(menu.mainPanel.activeSelf);
		menu.Buttons("back");
		Assert.True(menu.quitPanel.activeSelf);
		menu.Buttons("quitNo");
		Assert.True(menu.mainPanel.activeSelf);
		menu.Buttons("quitYes");
		Assert.True(quit);
	}

	[Fact]
	public void BackStepsFromLevelSelectionAndSettings()
	{
		mainmenu menu = Load<mainmenu>(0);
		menu.Buttons("play");
		menu.Gunselection();
		menu.Buttons("back");
		Assert.True(menu.GunSelectionPanel.activeSelf);
		Assert.False(menu.LevelSelectionPanel.activeSelf);
		menu.Buttons("back");
		menu.mainPanel.SetActive(false);
		menu.settingPanel.SetActive(true);
		menu.Buttons("back");
		Assert.True(menu.mainPanel.activeSelf);
		Assert.False(menu.settingPanel.activeSelf);
	}

	[Fact]
	public void CarouselShowsOneGunAndWrapsBothWays()
	{
		mainmenu menu = Load<mainmenu>(0);
		// Left from gun1 wraps round to gun3, which is not owned, so Buy replaces the play button.
		menu.leftRight("left");
		Assert.Equal(new[] { false, false, true }, new[] { menu.gun1, menu.gun2, menu.gun3 }.Select(g => g.activeSelf));
		Assert.True(menu.BuyButton.activeSelf);
		Assert.False(menu.playButtonGun.activeSelf);
		menu.leftRight("right");
		Assert.True(menu.gun1.activeSelf);
		Assert.False(menu.gun3.activeSelf);
		Assert.True(menu.playButtonGun.activeSelf);
		Assert.False(menu.BuyButton.activeSelf);
	}

	[Fact]
	public void BuyTakesThePriceAndUnlocksTheGun()
	{
		PlayerPrefs.SetInt("coins", 800);
		mainmenu menu = Load<mainmenu>(0);
		menu.leftRight("right");
		menu.Buttons("Buy");
		Assert.Equal(300, PlayerPrefs.GetInt("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Gun1"));
		Assert.False(menu.lockButton1.activeSelf);
		Assert.True(menu.playButtonGun.activeSelf);
		Assert.False(menu.BuyButton.activeSelf);
	}

	[Fact]
	public void BuyWithTooFewCoinsShowsThePanelUntilOk()
	{
		PlayerPrefs.SetInt("coins", 800);
		mainmenu menu = Load<mainmenu>(0);
		// gun3 costs 1000, more than the 800 saved, so nothing is taken.
		menu.leftRight("left");
		menu.Buttons("Buy");
		Assert.True(menu.notEnoughCoinsPanel.activeSelf);
		Assert.Equal(800, PlayerPrefs.GetInt("coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("Gun2"));
		menu.Buttons("Ok");
		Assert.False(menu.notEnoughCoinsPanel.activeSelf);
	}

	[Fact]
	public void SoundButtonSavesAndMutes()
	{
		mainmenu menu = Load<mainmenu>(0);
		menu.Buttons("sound");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal("soundOff", menu.soundBtn.GetComponent<Image>().sprite.name);
		Assert.True(AudioListener.pause);
		Assert.DoesNotContain("sound:", Output(() => menu.Buttons("play")));
	}

	[Fact]
	public void GunSelectionSetsTheGunAndShowsLevels()
	{
		mainmenu menu = Load<mainmenu>(0);
		menu.leftRight("right");
		menu.Gunselection();
		Assert.Equal(2, mainmenu.currentGun);
		Assert.True(menu.LevelSelectionPanel.activeSelf);
		Assert.False(menu.GunSelectionPanel.activeSelf);
	}

	[Fact]
	public void LevelSelectionLoadsTheLevel()
	{
		mainmenu menu = Load<mainmenu>(0);
		menu.levelselection(3);
		Assert.Equal(3, mainmenu.currentlevel);
		Assert.True(menu.LoadingScreenPanel.activeSelf);
		// LoadLevel takes effect only at the end of this frame; level 3 then gets 25 seconds.
		Engine.Frame(0.1f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(25, Find<gameplay>().timer);
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		mainmenu menu = Load<mainmenu>(0);
		string output = Output(() =>
		{
			menu.Buttons("rateUs");
			menu.Buttons("more");
			menu.GifSniper();
			menu.GifTank();
		});
		// OpenURL followed at once by a line break means rateUs passed an empty address.
		Assert.Contains("OpenURL: " + Environment.NewLine, output);
		Assert.Contains("MoreButton Pressed", output);
		Assert.Contains("id=com.example.sniper", output);
		Assert.Contains("id=com.example.tank", output);
	}
}

public class LevelTests : GameTest
{
	[Fact]
	public void OpenSetsTheLevelAndWaitsOnTheStartPanel()
	{
		mainmenu.currentlevel = 3;
		gameplay game = Load<gameplay>(2);
		// One frame lets the level's Update write the texts: 25 seconds shows as "00:25", and
		// level 3 has 2 enemies. Levels above 1 open on startPanel2 with the map hidden and time
		// stopped.
		Engine.Frame(0.1f);
		Assert.Equal("00:25", game.timeText.text);
		Assert.Equal("2", game.EnemiesText.text);
		Assert.True(game.startPanel2.activeSelf);
		Assert.False(game.startPanel1.activeSelf);
		Assert.False(game.Map.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void LevelTableAndFirstLevelStartPanel()
	{
		int[] timers = { 20, 20, 25, 25, 30, 50, 45, 55, 85, 75 };
		int[] enemies = { 1, 1, 2, 3, 4, 6, 7, 9, 9, 10 };
		for (int level = 1; level <= 10; level++)
		{
			mainmenu.currentlevel = level;
			gameplay game = Load<gameplay>(2);
			Assert.Equal((timers[level - 1], enemies[level - 1]), ((int)game.timer, game.Enemiescount));
			Assert.Equal(level == 1, game.startPanel1.activeSelf && game.Map.activeSelf);
		}
	}

	[Fact]
	public void BeginShowsTheLevelAndMovesThePlayer()
	{
		gameplay game = Begin(3);
		Assert.False(game.startPanel2.activeSelf);
		Assert.True(game.GamePlayPannel.activeSelf);
		Assert.True(game.Map.activeSelf);
		Assert.Equal(new[] { false, false, true, false }, game.EnemiesPointLevel.transform.Cast<Transform>().Take(4).Select(t => t.gameObject.activeSelf));
		Assert.True(game.BoatsPointLevel.transform.GetChild(2).gameObject.activeSelf);
		Assert.Equal(game.positions[2].transform.position, game.players.transform.position);
		Assert.Equal(game.positions[2].transform.rotation, game.players.transform.rotation);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void CountdownRunsThenTimeOverShowsFail()
	{
		gameplay game = Begin(1);
		// 15 frames of 0.1 s take the 20 seconds of level 1 down to 18.5, shown as "00:18".
		// Setting 0.05 then lets one frame push the timer below zero.
		Program.Wait(1.5f);
		Assert.Equal("00:18", game.timeText.text);
		game.timer = 0.05f;
		Engine.Frame(0.1f);
		Assert.True(game.gameoverscene.activeSelf);
		Assert.False(game.GamePlayPannel.activeSelf);
		// The fail panel follows the game-over scene: not yet there at 6.5 s, shown by 7.5 s.
		Program.Wait(6.5f);
		Assert.False(game.FailPannel.activeSelf);
		Program.Wait(1);
		Assert.True(game.FailPannel.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void CountdownStandsStillOnStartAndPausePanels()
	{
		mainmenu.currentlevel = 1;
		gameplay game = Load<gameplay>(2);
		// timeScale is forced back to 1, so a timer still at 20 shows that the start panel itself
		// stops the countdown, and after GamePauseButton that the pause panel does.
		Time.timeScale = 1;
		Program.Wait(1);
		Assert.Equal(20, game.timer);
		game.OnTextButtonclick();
		game.GamePauseButton();
		Time.timeScale = 1;
		Program.Wait(1);
		Assert.Equal(20, game.timer);
	}

	[Fact]
	public void WinSavesTheLevelAndShowsAds()
	{
		gameplay game = Begin(3);
		string output = Output(game.GameWinPanel);
		Assert.Contains("sound: complete", output);
		Assert.Contains("ad: ShowUnityAdmobStartapp", output);
		Assert.Equal(3, PlayerPrefs.GetInt("level"));
		Assert.True(game.completePannel.activeSelf);
		Assert.False(game.GamePlayPannel.activeSelf);
	}

	[Fact]
	public void WinOnAReplayKeepsTheSavedLevelAndRemovedAdsStayAway()
	{
		PlayerPrefs.SetInt("level", 5);
		PlayerPrefs.SetInt("removeads", 1);
		gameplay game = Begin(3);
		Assert.DoesNotContain("ad: ShowUnityAdmobStartapp", Output(game.GameWinPanel));
		Assert.Equal(5, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void PeopleKilledShowsTheirFailPanel()
	{
		gameplay game = Begin(2);
		Assert.Contains("sound: fail", Output(game.GameFailPanelonPeopleKill));
		Assert.True(game.FailPannelofPerson.activeSelf);
		Assert.False(game.GamePlayPannel.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void PauseAndResume()
	{
		gameplay game = Begin(2);
		game.GamePauseButton();
		Assert.True(game.PausePannel.activeSelf);
		Assert.False(game.GamePlayPannel.activeSelf);
		Assert.False(game.Map.activeSelf);
		Assert.Equal(0, Time.timeScale);
		game.resumeButton();
		Assert.False(game.PausePannel.activeSelf);
		Assert.True(game.GamePlayPannel.activeSelf);
		Assert.True(game.Map.activeSelf);
		Program.Wait(1);
		// Ten frames of 0.1 s after resuming bring level 2's 20 seconds down to 19; the precision
		// of 3 places absorbs float rounding.
		Assert.Equal(19, game.timer, 3);
	}

	[Fact]
	public void LeaveTheLevel()
	{
		gameplay game = Begin(2);
		game.Restart();
		Engine.Frame(0.1f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotSame(game, Find<gameplay>());
		Find<gameplay>().MainMenu();
		Engine.Frame(0.1f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Find<mainmenu>().mainPanel.activeSelf);
	}

	[Fact]
	public void NextOpensTheMenuOnLevelSelection()
	{
		// NextButton opens scene 1, whose builder starts LoadingScreenPanel active; the menu hides
		// it within 2 s.
		Begin(2).NextButton();
		Engine.Frame(0.1f);
		mainmenu menu = Find<mainmenu>();
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(menu.LevelSelectionPanel.activeSelf);
		Assert.False(menu.mainPanel.activeSelf);
		Assert.True(menu.LoadingScreenPanel.activeSelf);
		Program.Wait(2);
		Assert.False(menu.LoadingScreenPanel.activeSelf);
	}
}

public class EffectTests : GameTest
{
	[Fact]
	public void BloodSplashAppearsAtWaterHeightAndGoes()
	{
		Begin(1);
		bloodparticle blood = Find<bloodparticle>();
		Assert.Contains("sound: peopleDead", Output(blood.bloodinstansiate));
		GameObject splash = Engine.scene.Single(o => o.name == "BloodSplash(Clone)");
		// jaws sits at (2, -3, 5), so the splash appears at (2, 0, 5): its x and z, with y at 0.
		Assert.Equal(new Vector3(blood.jaws.position.x, 0, blood.jaws.position.z), splash.transform.position);
		Program.Wait(2.9f);
		Assert.Contains(splash, Engine.scene);
		Program.Wait(0.2f);
		Assert.DoesNotContain(splash, Engine.scene);
	}

	[Fact]
	public void GameOverSceneShowsTheSharkAndPullsEric()
	{
		gameplay game = Begin(1);
		game.timer = 0;
		Engine.Frame(0.1f);
		moveEricToJaws cut = Find<moveEricToJaws>();
		// The shark appears and Eric reaches the jaws between 1.9 and 2.1 s into the game-over
		// scene.
		Program.Wait(1.9f);
		Assert.False(cut.Shark.activeSelf);
		Assert.NotEqual(cut.jaws.transform.position, cut.eric.transform.position);
		Program.Wait(0.2f);
		Assert.True(cut.Shark.activeSelf);
		Assert.Equal(cut.jaws.transform.position, cut.eric.transform.position);
	}

	[Fact]
	public void ArrowFacesTheCheckPoint()
	{
		Begin(1);
		Engine.Frame(0.1f);
		Transform arrow = Find<lookscript>().transform;
		GameObject checkpoint = GameObject.FindGameObjectWithTag("CheckPoint");
		checkpoint.transform.position = new Vector3(10, 0, 10);
		// With the arrow at the origin where the builder left it, facing (10, 0, 10) gives
		// atan2(10, 10) = 45 degrees of yaw and no pitch.
		Engine.Frame(0.1f);
		Assert.Equal(45, arrow.rotation.eulerAngles.y, 3);
		Assert.Equal(0, arrow.rotation.eulerAngles.x, 3);
	}

	[Fact]
	public void EnemyChasesThePlayer()
	{
		gameplay game = Begin(1);
		Engine.Frame(0.1f);
		Transform enemy = Find<navemeshscrit>().transform;
		float distance = (game.players.transform.position - enemy.position).magnitude;
		Program.Wait(1);
		// The builder puts the level-1 enemy at (10, 0, 40) and Begin moves the player to (10, 0,
		// 5); each frame the agent closes 3.5 × 0.1 = 0.35, so ten frames take 3.5 off the
		// distance.
		Assert.Equal(distance - 3.5f, (game.players.transform.position - enemy.position).magnitude, 3);
	}
}

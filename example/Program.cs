// The start: plays the engine's part that the scene files and the player would. It builds the menu and level
// scenes in code, as the scripts' fields imply, and takes the player's taps as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Must run before any LoadLevel, because Frame looks the index up in Application.scenes and a
	/// missing key throws. Indexes 0 and 1 share one builder, told apart only by
	/// Application.loadedLevel, which Frame sets before it calls the builder.
	/// </summary>
	public static void Register()
	{
		Application.scenes[0] = Menu;
		Application.scenes[1] = Menu;
		Application.scenes[2] = Level;
	}

	/// <summary>
	/// The GameObject constructor adds every object to Engine.scene, so whatever a builder makes is
	/// the loaded scene. An inactive object gets no Start or Update, and neither do its children,
	/// since activeInHierarchy checks every parent; Show skips it and all below it.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject made = new GameObject(name);
		made.transform.parent = parent?.transform;
		made.SetActive(active);
		return made;
	}

	static T Add<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent).AddComponent<T>();
	static AudioClip Clip(string name) => new AudioClip { name = name };
	/// <summary>
	/// Index 0 is the On sprite and 1 the Off one: Sprites("sound") gives soundOn and soundOff.
	/// </summary>
	static Sprite[] Sprites(string name) => new[] { new Sprite { name = name + "On" }, new Sprite { name = name + "Off" } };

	/// <summary>
	/// The six panels start inactive, so which one shows after loading is left to the menu script;
	/// the tests find mainPanel active after the first frame.
	/// </summary>
	public static void Menu()
	{
		GameObject holder = Make("MenuManager");
		mainmenu menu = holder.AddComponent<mainmenu>();
		menu.audio = holder.AddComponent<AudioSource>();
		menu.Buttonaudiclip = Clip("button");
		menu.mainPanel = Make("mainPanel", null, false);
		menu.GunSelectionPanel = Make("GunSelectionPanel", null, false);
		menu.LevelSelectionPanel = Make("LevelSelectionPanel", null, false);
		menu.quitPanel = Make("quitPanel", null, false);
		menu.settingPanel = Make("settingPanel", null, false);
		menu.notEnoughCoinsPanel = Make("notEnoughCoinsPanel", null, false);
		// Scene 1, which NextButton loads, opens behind the loading screen.
		menu.LoadingScreenPanel = Make("LoadingScreenPanel", null, Application.loadedLevel == 1);
		menu.playButton = Make("playButton", menu.mainPanel);
		menu.TotalCoins = Add<Text>("TotalCoins", menu.mainPanel);
		menu.soundBtn = Add<Image>("soundBtn", menu.mainPanel).gameObject;
		menu.guns = Make("guns", menu.GunSelectionPanel);
		menu.gun1 = Make("gun1", menu.guns);
		menu.gun2 = Make("gun2", menu.guns, false);
		menu.gun3 = Make("gun3", menu.guns, false);
		menu.playButtonGun = Make("playButtonGun", menu.GunSelectionPanel);
		menu.BuyButton = Make("BuyButton", menu.GunSelectionPanel, false);
		menu.lockButton1 = Make("lockButton1", menu.GunSelectionPanel);
		menu.lockButton2 = Make("lockButton2", menu.GunSelectionPanel);
		menu.rightButton = Make("rightButton", menu.GunSelectionPanel);
		menu.LeftButton = Make("LeftButton", menu.GunSelectionPanel);
		menu.ScoreText = Add<Text>("ScoreText", menu.GunSelectionPanel);
		menu.soundONOff = Sprites("sound");
		menu.musicONOff = Sprites("music");
		// Indexed like gun1 to gun3; buying gun2 with 800 coins leaves 800 - 500 = 300, as a test
		// checks.
		menu.GunPrices = new List<int> { 0, 500, 1000 };
		menu.lvls = Make("lvls", menu.LevelSelectionPanel);
		// The buttons are added in level order, so child i of lvls is level i + 1; the tests read
		// them by index.
		for (int i = 1; i <= 10; i++)
		{
			Add<Button>("level" + i, menu.lvls).interactable = false;
		}
	}

	public static void Level()
	{
		GameObject holder = Make("GameManager");
		gameplay game = holder.AddComponent<gameplay>();
		game.audio = holder.AddComponent<AudioSource>();
		game.Buttonaudiclip = Clip("button");
		game.completeaudiclip = Clip("complete");
		game.failaudiclip = Clip("fail");
		game.PeopleDeadClip = Clip("peopleDead");
		game.completePannel = Make("completePannel", null, false);
		game.GamePlayPannel = Make("GamePlayPannel", null, false);
		game.startPanel1 = Make("startPanel1", null, false);
		game.startPanel2 = Make("startPanel2", null, false);
		game.FailPannel = Make("FailPannel", null, false);
		game.FailPannelofPerson = Make("FailPannelofPerson", null, false);
		game.PausePannel = Make("PausePannel", null, false);
		game.Map = Make("Map", null, false);
		game.ScoreText = Add<Text>("ScoreText", game.GamePlayPannel);
		game.timeText = Add<Text>("timeText", game.GamePlayPannel);
		game.EnemiesText = Add<Text>("EnemiesText", game.GamePlayPannel);
		// Its object sits under GamePlayPannel, which starts inactive, so this script gets no
		// Start or Update until that panel is shown.
		Add<lookscript>("arrow", game.GamePlayPannel);
		game.players = Make("players");
		game.EnemiesPointLevel = Make("EnemiesPointLevel");
		game.BoatsPointLevel = Make("BoatsPointLevel");
		GameObject positions = Make("positions");
		game.positions = new GameObject[10];
		// Child i - 1 of both point holders is level i, and positions[i - 1] is its spawn point;
		// for i = 3 the enemy stands at (30, 0, 40), the checkpoint at (-30, 0, 30) and position3
		// at (30, 0, 15), turned 90 degrees about y.
		for (int i = 1; i <= 10; i++)
		{
			GameObject enemy = Make("enemy", Make("level" + i, game.EnemiesPointLevel, false));
			enemy.transform.position = new Vector3(10 * i, 0, 40);
			enemy.AddComponent<NavMeshAgent>();
			enemy.AddComponent<navemeshscrit>().tar = game.players.transform;
			GameObject checkpoint = Make("checkpoint", Make("level" + i, game.BoatsPointLevel, false));
			// FindGameObjectWithTag returns the first tagged object that is active in hierarchy,
			// so only the checkpoint under the level holder that was switched on is found.
			checkpoint.tag = "CheckPoint";
			checkpoint.transform.position = new Vector3(-10 * i, 0, 30);
			game.positions[i - 1] = Make("position" + i, positions);
			game.positions[i - 1].transform.position = new Vector3(10 * i, 0, 5 * i);
			game.positions[i - 1].transform.rotation = Quaternion.Euler(0, 30 * i, 0);
		}
		game.gameoverscene = Make("gameoverscene", null, false);
		moveEricToJaws cut = game.gameoverscene.AddComponent<moveEricToJaws>();
		cut.eric = Make("eric", game.gameoverscene);
		cut.eric.transform.position = new Vector3(0, 0, 10);
		cut.jaws = Make("jaws", game.gameoverscene);
		cut.jaws.transform.position = new Vector3(0, -2, 0);
		cut.Shark = Make("Shark", game.gameoverscene, false);
		bloodparticle blood = Make("BloodManager").AddComponent<bloodparticle>();
		blood.jaws = Make("jaws").transform;
		blood.jaws.position = new Vector3(2, -3, 5);
		// Taken out of the scene again so it serves only as the original that Instantiate copies:
		// it is never shown, updated or reached by Tap, and only the "(Clone)" copies appear.
		blood.jumpParticleEffects = new GameObject("BloodSplash");
		Engine.scene.Remove(blood.jumpParticleEffects);
	}
}

public static class Program
{
	/// <summary>
	/// One typed line is one frame: each command is followed by a 0.1 s frame, so an escape press
	/// lasts exactly that frame. The first Frame(0) runs the pending load of scene 0 and starts its
	/// scripts without advancing the clock. The loop ends when input runs out or when
	/// Application.Quit raises quitting.
	/// </summary>
	public static void Main()
	{
		bool running = true;
		Application.quitting += () => running = false;
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.Frame(0);
		string line;
		while (running && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			try
			{
				Command(words);
			}
			catch (Exception e)
			{
				// A method called through reflection throws its error wrapped, so the inner
				// message is the useful one; a wait with no number also ends up here.
				Console.WriteLine((e.InnerException ?? e).Message);
			}
			Engine.Frame(0.1f);
		}
		Console.WriteLine(running ? "Input ended." : "The game quit.");
	}

	static void Command(string[] words)
	{
		if (words[0] == "escape")
		{
			Input.keyDown = KeyCode.Escape;
		}
		else if (words[0] == "wait")
		{
			// Invariant culture so "1.5" parses the same whatever the machine's locale.
			Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
		}
		else if (words[0] == "show")
		{
			foreach (GameObject root in Engine.scene.Where(o => o.transform.parent == null))
			{
				Show(root.transform, "");
			}
		}
		else
		{
			Tap(words);
		}
	}

	// Plays frames of 0.1 s for that long.
	public static void Wait(float seconds)
	{
		// Wait 1.5 plays 15 frames; anything under 0.05 s plays none.
		for (int frame = (int)Math.Round(seconds * 10); frame > 0; frame--)
		{
			Engine.Frame(0.1f);
		}
	}

	// What a tap on a button does: calls a public method of a script, or of an object such as SetActive.
	static void Tap(string[] words)
	{
		// Expects Type.Method or Object.Method, e.g. "mainmenu.levelselection 3" or
		// "playButton.SetActive false". A script type name is tried first, then an object name;
		// only public methods are found, and a name without a dot finds nothing.
		string[] name = words[0].Split('.');
		object target = Engine.scene.SelectMany(o => o.components).FirstOrDefault(c => c.GetType().Name == name[0]) ?? (object)Engine.scene.FirstOrDefault(o => o.name == name[0]);
		MethodInfo method = name.Length == 2 ? target?.GetType().GetMethod(name[1]) : null;
		if (method == null)
		{
			Console.WriteLine("This scene has no " + words[0] + ".");
		}
		else if (method.GetParameters().Length != words.Length - 1)
		{
			Console.WriteLine(words[0] + " takes " + method.GetParameters().Length + " argument(s).");
		}
		else
		{
			// Convert.ChangeType turns the typed text into the parameter's type, such as "3" into
			// int or "false" into bool.
			method.Invoke(target, method.GetParameters().Select(p => Convert.ChangeType(words[1], p.ParameterType)).ToArray());
		}
	}

	/// <summary>
	/// An inactive object and all below it are left out, so the printout is what the player would
	/// see; place and turn are printed only when not zero.
	/// </summary>
	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		Text text = t.GetComponent<Text>();
		Image image = t.GetComponent<Image>();
		Button button = t.GetComponent<Button>();
		Console.WriteLine(indent + t.gameObject.name
			+ (text != null ? " \"" + text.text + "\"" : "")
			+ (image != null ? " sprite " + image.sprite?.name : "")
			+ (button != null ? (button.interactable ? " interactable" : " not interactable") : "")
			+ (t.position.magnitude > 0 ? " at " + t.position : "")
			+ (t.rotation.eulerAngles.magnitude > 0 ? " turned " + t.rotation.eulerAngles : ""));
		foreach (Transform child in t)
		{
			Show(child, indent + "  ");
		}
	}
}

/*
 * Runs one level: Start reads the static level number from mainmenu to choose the start panel,
 * time limit and enemy count, then freezes time until OnTextButtonclick places the player and
 * enables that level's enemy and boat groups. Update counts the timer down while the play panel is
 * shown and, at zero, shows the game-over scene and schedules the fail panel. The panel methods
 * switch UI, show or destroy ads unless the "removeads" preference is set, and pause or resume
 * through Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameplay : MonoBehaviour
{
	public GameObject completePannel;
	public GameObject EnemiesPointLevel;
	public GameObject BoatsPointLevel;
	public GameObject Map;
	public GameObject GamePlayPannel;
	public GameObject startPanel1;
	public GameObject startPanel2;
	public GameObject FailPannel;
	public GameObject FailPannelofPerson;
	public GameObject PausePannel;
	private int index;
	public GameObject players, gameoverscene;
	public GameObject[] positions;
	public bool cambool;
	public static int coins;
	public Text ScoreText;
	public Text timeText;
	public float timer;
	float offset;
	public AudioSource audio;
	public AudioClip Buttonaudiclip, completeaudiclip, failaudiclip, PeopleDeadClip;
	/// <summary>
	/// Guards the timeout branch in Update so the game-over scene and the delayed fail panel are
	/// triggered once per scene load.
	/// </summary>
	public bool timebool=true;
	public int Enemiescount;
	public Text EnemiesText;
	public int countfishDeath;
	/// <summary>
	/// Assigned only in Start, so other scripts such as bloodparticle must not reach it before this
	/// object's Start has run.
	/// </summary>
	public static gameplay instance;
	
	// Use this for initialization
	void Start ()
	{		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Level 1 gets the first start panel with the map shown, and every other level gets the
		// second panel with the map hidden; both freeze time until OnTextButtonclick.
		if(mainmenu.currentlevel-1==0)
		{
			startPanel1.SetActive(true);
			Map.SetActive(true);
			Time.timeScale = 0;
		}
		else
		{
			startPanel2.SetActive(true);
			Map.SetActive(false);
			Time.timeScale = 0;
		}
		instance=this;
		// Time limit in seconds and enemy count per level, e.g. level 4 gives 25 s and 3 enemies;
		// for a level outside 1 to 10 both fields keep the values they already hold.
		if(mainmenu.currentlevel==1)
		{
			timer=20;
			Enemiescount=1;
		}
		else if(mainmenu.currentlevel==2)
		{
			timer=20;
			Enemiescount=1;
		}
		else if(mainmenu.currentlevel==3)
		{
			timer=25;
			Enemiescount=2;
		}
		else if(mainmenu.currentlevel==4)
		{
			timer=25;
			Enemiescount=3;
		}
		else if(mainmenu.currentlevel==5)
		{
			timer=30;
			Enemiescount=4;
		}
		else if(mainmenu.currentlevel==6)
		{
			timer=50;
			Enemiescount=6;
		}
		else if(mainmenu.currentlevel==7)
		{
			timer=45;
			Enemiescount=7;
		}
		else if(mainmenu.currentlevel==8)
		{
			timer=55;
			Enemiescount=9;
		}
		else if(mainmenu.currentlevel==9)
		{
			timer=85;
			Enemiescount=9;
		}
		else if(mainmenu.currentlevel==10)
		{
			timer=75;
			Enemiescount=10;
		}
		AdsManager.Instance.HideBanner();
		AdsManager.Instance.nativeadddestroy();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		coins=0;
		cambool=false;
		index=0;
		ScoreText.text=coins.ToString();
		EnemiesText.text=Enemiescount.ToString();
		AdsManager.Instance.Nativealargedestroy();
		AdsManager.Instance.NativeaSmalldestroy();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Splits the remaining seconds for display: timer 75.4 gives minuts 1 and seconds
		// floor(15.4) = 15, shown as 01:15.
		int minuts=Mathf.FloorToInt(timer/60);
		int seconds=Mathf.FloorToInt(timer-minuts*60);
		timeText.text = string.Format ("{00:00}:{01:00}", minuts, seconds);
		// The countdown runs only while the play panel is shown, so the start, pause and end
		// panels stop it.
		if(GamePlayPannel.active)
		{
			timer-=Time.deltaTime;
			print("not working");
		}
		else
		{
			print("game play is not active");
		}
		if (timer <= 0) 
		{
			// Hiding the play panel here also stops the countdown; the fail panel follows seven
			// seconds later through Invoke.
			if(timebool)
			{
				gameoverscene.SetActive(true);
				GamePlayPannel.SetActive(false);
				Invoke("GameFailPanel",7f);
				print("time over");
				timebool=false;
			}
			print("Game over ");
		}		
	}
	public void Restart()
	{
		AdsManager.Instance.Nativealargedestroy();
		AdsManager.Instance.NativeaSmalldestroy();
		audio.PlayOneShot(Buttonaudiclip,1);
		// Reloads the current scene, so Start runs again and resets timer, coins, panels and
		// timebool.
		Application.LoadLevel(Application.loadedLevel);
	}
	public void MainMenu()
	{
		AdsManager.Instance.HideBanner();
		audio.PlayOneShot(Buttonaudiclip,1);
		AdsManager.Instance.NativeaSmalldestroy();
		Application.LoadLevel(0);
	}
	public void NextButton()
	{
		AdsManager.Instance.HideBanner();
		AdsManager.Instance.nativeaddLarge();
		AdsManager.Instance.NativeaSmalldestroy();
		audio.PlayOneShot(Buttonaudiclip,1);
		// Makes mainmenu.Start open on the level selection panel instead of the main panel.
		mainmenu.levleselect=true;
		Application.LoadLevel(1);
	}
	public void GameWinPanel()//game complete panel
	{
		audio.PlayOneShot(completeaudiclip,1);
		// Keeps the highest level completed: with 3 saved, finishing level 2 leaves 3 and
		// finishing level 4 saves 4; mainmenu enables level buttons from this value.
		if(mainmenu.currentlevel>=PlayerPrefs.GetInt("level"))
		{
			print(PlayerPrefs.GetInt("level"));
			PlayerPrefs.SetInt("level", mainmenu.currentlevel);
		}
		completePannel.SetActive(true);
		GamePlayPannel.SetActive(false);
		print("Level Complete");
		// The key reads 0 when it was never set, so ads show by default.
		if(PlayerPrefs.GetInt("removeads")==0)
		{
			AdsManager.Instance.nativeaddLarge();
			AdsManager.Instance.nativeaddsmall();
			AdsManager.Instance.ShowUnityAdmobStartapp();
			
		}
		
	}
	public void GameFailPanel()//game over panel
	{
		audio.PlayOneShot(failaudiclip,1);
		print("levle fail");
		
		FailPannel.SetActive(true);
		GamePlayPannel.SetActive(false);
		if(PlayerPrefs.GetInt("removeads")==0)
		{
			AdsManager.Instance.nativeaddLarge();
			AdsManager.Instance.nativeaddsmall();
			AdsManager.Instance.ShowHeyzappAmobStartapp();
			
		}
		Time.timeScale = 0;
	}
	public void GameFailPanelonPeopleKill()//game over panel
	{
		audio.PlayOneShot(failaudiclip,1);
		print("levle fail");
		
		FailPannelofPerson.SetActive(true);
		GamePlayPannel.SetActive(false);
		if(PlayerPrefs.GetInt("removeads")==0)
		{
			AdsManager.Instance.nativeaddLarge();
			AdsManager.Instance.nativeaddsmall();
			AdsManager.Instance.ShowHeyzappAmobStartapp();
			
		}
		Time.timeScale = 0;
	}
	public void GamePauseButton()
	{
		audio.PlayOneShot(Buttonaudiclip,1);
		print("pause button");

		PausePannel.SetActive(true);
		GamePlayPannel.SetActive(false);
		Map.SetActive(false);
		if(PlayerPrefs.GetInt("removeads")==0)
		{
			AdsManager.Instance.nativeaddLarge();
			AdsManager.Instance.nativeaddsmall();
			AdsManager.Instance.ShowUnityHeyzappapplovinStartappadmob();
			
		}
		Time.timeScale = 0;
	}
	public void resumeButton()
	{
		audio.PlayOneShot(Buttonaudiclip,1);
		AdsManager.Instance.Nativealargedestroy();
		AdsManager.Instance.NativeaSmalldestroy();
		print("resumme button");
		GamePlayPannel.SetActive(true);
		PausePannel.SetActive(false);
		Map.SetActive(true);
		Time.timeScale = 1;
	}
	public void OnTextButtonclick()
	{
		audio.PlayOneShot(Buttonaudiclip,1);
		// Both start panels lead to the same setup. Levels are 1-based, so level 3 enables child 2
		// of each point group and uses positions[2]; each group needs at least currentlevel
		// children and positions at least currentlevel entries.
		if(startPanel1.activeSelf)
		{
			startPanel1.SetActive(false);
			GamePlayPannel.SetActive(true);
			Map.SetActive(true);
			EnemiesPointLevel.transform.GetChild(mainmenu.currentlevel-1).gameObject.SetActive(true);
			BoatsPointLevel.transform.GetChild(mainmenu.currentlevel-1).gameObject.SetActive(true);
			players.transform.position=positions[mainmenu.currentlevel-1].transform.position;
			players.transform.rotation=positions[mainmenu.currentlevel-1].transform.rotation;
			Time.timeScale = 1;
			print("panel 1 active false");
		}
		else if(startPanel2.activeSelf)
		{
			startPanel2.SetActive(false);
			GamePlayPannel.SetActive(true);
			Map.SetActive(true);
			EnemiesPointLevel.transform.GetChild(mainmenu.currentlevel-1).gameObject.SetActive(true);
			BoatsPointLevel.transform.GetChild(mainmenu.currentlevel-1).gameObject.SetActive(true);
			players.transform.position=positions[mainmenu.currentlevel-1].transform.position;
			players.transform.rotation=positions[mainmenu.currentlevel-1].transform.rotation;
			Time.timeScale = 1;
			print("panel 2 active false");
		}
	}
}

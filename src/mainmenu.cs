/*
 * Drives the menu: main, gun selection, level selection, settings and quit panels, with progress
 * kept in PlayerPrefs under "coins", "level", "sound" and "Gun" plus an index. Static fields carry
 * the chosen gun and level into the gameplay scene, and levleselect, set by gameplay's NextButton,
 * makes Start open straight on level selection. Buttons dispatches on a name string from each UI
 * button, leftRight cycles through three guns and shows play or buy, and levelselection stores the
 * level and loads scene 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mainmenu : MonoBehaviour
{	
	#region variables

	public static int currentGun;
	/// <summary>
	/// Static so it survives the scene load; gameplay.Start reads it, and it holds 1 until a level
	/// button sets it.
	/// </summary>
	public static int currentlevel=1;
	public static int currentmode=1;//for level page
	
	public GameObject playButton;
	public GameObject playButtonGun;
	public GameObject BuyButton;
	public Text ScoreText;
	
	public GameObject mainPanel;
	public GameObject GunSelectionPanel;
	public GameObject LevelSelectionPanel;
	public GameObject quitPanel;
	public GameObject settingPanel;
	public GameObject notEnoughCoinsPanel;
	public GameObject LoadingScreenPanel;
	public GameObject soundBtn;
	public Text TotalCoins;
	public List<int> GunPrices;
	public GameObject gun1;
	public GameObject gun2;
	public GameObject gun3;
	public GameObject rightButton;
	public GameObject LeftButton;
	
	
	/// <summary>
	/// Gun shown in the selector, kept in 0 to 2 by leftRight and used to index GunPrices and the
	/// Gun keys.
	/// </summary>
	public int index;
	public static bool isSound;
	
	public AudioSource audio;
	public AudioClip Buttonaudiclip;

	public Sprite[] musicONOff;//		0 = on    1=off
	public Sprite[] soundONOff;//		0 = on    1=off
	
	public GameObject lvls;
	
	public GameObject lockButton1,lockButton2;
	
	public GameObject guns;
	public static bool levleselect;
	#endregion
	void Start()
	{
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		AdsManager.Instance.ShowInterstitial();
		// levleselect is cleared at the end of Start, so only the visit right after NextButton
		// opens on level selection; crossLoading hides the loading panel two seconds later.
		if(levleselect)
		{
			AdsManager.Instance.nativeaddLarge();
			mainPanel.SetActive(false);
			GunSelectionPanel.SetActive(false);
			LevelSelectionPanel.SetActive(true);
			StartCoroutine("crossLoading");
		}
		
		else
		{
			mainPanel.SetActive(true);
		}
		
		index=0;
		if(PlayerPrefs.GetInt("Gun1")==1)
		{
			lockButton1.SetActive(false);
		}
		if(PlayerPrefs.GetInt("Gun2")==1)
		{
			lockButton2.SetActive(false);
		}
		if(PlayerPrefs.GetInt("Gun3")==1)
		{
			lockButton2.SetActive(false);
		}
		ScoreText.text=PlayerPrefs.GetInt("coins").ToString();
		TotalCoins.text=PlayerPrefs.GetInt("coins",0).ToString();
		// The preference is stored inverted: 0 means on, and an unset key also reads 0, so sound
		// starts on.
		isSound=PlayerPrefs.GetInt("sound",0)==0?true:false;
		if(isSound)//sound on
		{
			soundBtn.GetComponent<Image>().sprite=soundONOff[0];			
		}
		else//sound off
		{
			soundBtn.GetComponent<Image>().sprite=soundONOff[1];
			print("sound off");
		}
		AudioListener.pause=!isSound;
		// Written on every start, so the first gun always counts as owned.
		PlayerPrefs.SetInt("Gun0",1);
		// The loop is inclusive. A saved value n enables buttons 0 to n, which is one level beyond
		// those completed. With nothing saved, only the first button is enabled. It stops at the
		// last child of lvls, so after the last level all buttons are enabled.
		for(int i=0;i<=PlayerPrefs.GetInt("level")&&i<lvls.transform.childCount;i++)
		{
			print(PlayerPrefs.GetInt("level"));

				lvls.transform.GetChild(i).GetComponent<Button>().interactable=true;						
		}
		
		if(PlayerPrefs.GetInt("removeads")==0)
		{
			AdsManager.Instance.nativeaddLarge();
		}
		levleselect=false;
		AdsManager.Instance.NativeaSmalldestroy();
	}
	IEnumerator crossLoading()
	{
		yield return new WaitForSeconds(2);
		LoadingScreenPanel.SetActive(false);
	}
	void Update()//BackButton handling
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			// Escape acts only while the main panel is shown; on any other panel it does nothing.
			if (mainPanel.activeSelf)
			{
				mainPanel.SetActive(false);
				quitPanel.SetActive(true);
				if(PlayerPrefs.GetInt("removeads")==0)
				{
					AdsManager.Instance.nativeaddLarge();
					AdsManager.Instance.ShowAppLovin();
				}
			}
		}
	}
	
	#region Buttons
	/// <summary>
	/// Each UI button passes its own name; an unrecognised name does nothing.
	/// </summary>
	public void Buttons(string btn_name)
	{
		if (btn_name == "play")
		{
			GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip,1);
			GunSelectionPanel.SetActive(true);
			mainPanel.SetActive(false);
			if(PlayerPrefs.GetInt("removeads")==0)
			{
				AdsManager.Instance.nativeaddsmall();
				AdsManager.Instance.Nativealargedestroy();
			}
		}
		if(btn_name=="back")
		{
			GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip,1);
			// Back moves one step toward the main panel, checking main, gun selection, level
			// selection and settings in that order and handling only the first that is active.
			if (mainPanel.activeSelf)
			{
				mainPanel.SetActive(false);
				quitPanel.SetActive(true);
				if(PlayerPrefs.GetInt("removeads")==0){
					AdsManager.Instance.ShowApLovinRewardedVideo();
					AdsManager.Instance.nativeaddLarge();
				}
			}
			else if (GunSelectionPanel.activeSelf)
			{
				GunSelectionPanel.SetActive(false);
				mainPanel.SetActive(true);
				quitPanel.SetActive(false);
				if(PlayerPrefs.GetInt("removeads")==0)
				{
					AdsManager.Instance.nativeaddLarge();
					AdsManager.Instance.NativeaSmalldestroy();
					
				}
			}
			else if (LevelSelectionPanel.activeSelf)
			{
				LevelSelectionPanel.SetActive(false);
				GunSelectionPanel.SetActive(true);
				quitPanel.SetActive(false);
				if(PlayerPrefs.GetInt("removeads")==0)
				{
					AdsManager.Instance.Nativealargedestroy();
					AdsManager.Instance.nativeaddsmall();
					AdsManager.Instance.ShowApplovinStartapp();
				}
			}
			else if(settingPanel.activeSelf)
			{
				settingPanel.SetActive(false);
				mainPanel.SetActive(true);
			}
		}
		else if (btn_name == "quitYes")
		{
			GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip,1);
			// quit the Application - Yes! Quit
			Application.Quit();
			
		}
		else if (btn_name == "quitNo")
		{
			GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip,1);
			quitPanel.SetActive(false);
			mainPanel.SetActive(true);
		}
		else if (btn_name == "Ok")
		{
			audio.PlayOneShot(Buttonaudiclip,1);
			notEnoughCoinsPanel.SetActive(false);
			print("not enough coins closed");
		}
		else if (btn_name == "Buy")
		{
			audio.PlayOneShot(Buttonaudiclip,1);
			print("Buy Button should be active");
			// The price list needs an entry for each index 0 to 2. With 500 coins and a price of
			// 300, 200 coins are saved and the gun's key is set to 1.
			if(PlayerPrefs.GetInt("coins")>=GunPrices[index])
			{
				PlayerPrefs.SetInt("coins",PlayerPrefs.GetInt("coins")-GunPrices[index]);
				PlayerPrefs.SetInt("Gun"+index,1);
				ScoreText.text=PlayerPrefs.GetInt("coins").ToString();
				if(PlayerPrefs.GetInt("Gun1")==1)
				{
					lockButton1.SetActive(false);
				}
				if(PlayerPrefs.GetInt("Gun2")==1)
				{
					lockButton2.SetActive(false);
				}
				playButtonGun.SetActive(true);
				BuyButton.SetActive(false);
			}
			else
			{
				notEnoughCoinsPanel.SetActive(true);
				print("not enough coins pannel");
			}
		}
		else if(btn_name=="rateUs")
		{
			GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip,1);
			print("RateButton Pressed");
			Application.OpenURL("");
		}
		else if(btn_name=="more")
		{
			GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip,1);
			print("MoreButton Pressed");
		}
		else if(btn_name=="sound")
		{
			GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip,1);
			// Flips the flag, saves it in the inverted form Start reads, swaps the icon and pauses
			// or resumes all audio through the listener.
			isSound=!isSound;
			if(isSound)//sound on
			{
				PlayerPrefs.SetInt("sound",0);
				soundBtn.GetComponent<Image>().sprite=soundONOff[0];
			}
			else//sound off
			{
				PlayerPrefs.SetInt("sound",1);
				soundBtn.GetComponent<Image>().sprite=soundONOff[1];
				print("sound off");
			}
			AudioListener.pause=!isSound;
		}
	}
	#endregion
	
	public void levelselection(int level)
	{
		AdsManager.Instance.nativeaddLarge();
		if(PlayerPrefs.GetInt("removeads")==0)
		{
			AdsManager.Instance.ShowInterstitial();
		}
		// Set before scene 2 loads so gameplay.Start there reads the chosen level.
		currentlevel=level;
		GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip,1);
		LoadingScreenPanel.SetActive(true);
		if(PlayerPrefs.GetInt("removeads")==0)
		{
			AdsManager.Instance.ShowInterstitial();
			AdsManager.Instance.nativeaddsmall();
		}
		StartCoroutine("loadLevel");
		
		print(currentlevel);
	}
	
	IEnumerator loadLevel()
	{
		Application.LoadLevel(2);
		yield return new WaitForSeconds(3);
		LoadingScreenPanel.SetActive(false);
	}
	#region gunSelection
	public void Gunselection()
	{
		audio.PlayOneShot(Buttonaudiclip,1);
		// Stored 1-based: index 0 gives currentGun 1.
		currentGun=index+1;
		LevelSelectionPanel.SetActive(true);
		GunSelectionPanel.SetActive(false);
		AdsManager.Instance.nativeaddLarge();
		AdsManager.Instance.NativeaSmalldestroy();
		
		print(currentGun);
	}
	public void leftRight(string indx)
	{
		if(indx=="right")
		{
			audio.PlayOneShot(Buttonaudiclip,1);
			index++;
		}
		else if(indx=="left")
		{
			audio.PlayOneShot(Buttonaudiclip,1);
			index--;
		}
		// Wraps around: right from 2 gives 3 and then 0, left from 0 gives -1 and then 2. Any
		// other string leaves index unchanged but still refreshes the display.
		if(index>2)
		{
			index=0;
		}
		else if(index<0)
		{
			index=2;
		}
		// Hides every gun model, then shows only the child at index, so guns needs at least three
		// children.
		foreach(Transform c in guns.transform)
		{
			c.gameObject.SetActive(false);
		}
		guns.transform.GetChild(index).gameObject.SetActive(true);
		// A gun whose key is 1 is owned and gets the play button; otherwise the buy button is
		// shown.
		if(PlayerPrefs.GetInt("Gun"+index)==1)//yes free
		{
			playButtonGun.SetActive(true);
			BuyButton.SetActive(false);
		}
		else//not free
		{
			BuyButton.SetActive(true);
			playButtonGun.SetActive(false);
		}
	}
	public void GifSniper()
	{
		audio.PlayOneShot(Buttonaudiclip,1);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sniper");
	}
	public void GifTank()
	{
		audio.PlayOneShot(Buttonaudiclip,1);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tank");
	}
	#endregion
}

// A plain stand-in for the game's ad service, which is not rebuilt: each ad call the scripts make prints its own
// name on one line, so a run shows which ad the game asked for. Nothing here sets "removeads".
using System;
using System.Runtime.CompilerServices;

public class AdsManager
{
	public static readonly AdsManager Instance = new AdsManager();

	static void Ad([CallerMemberName] string name = "") => Console.WriteLine("ad: " + name);

	public void HideBanner() => Ad();
	public void nativeadddestroy() => Ad();
	public void Nativealargedestroy() => Ad();
	public void NativeaSmalldestroy() => Ad();
	public void nativeaddLarge() => Ad();
	public void nativeaddsmall() => Ad();
	public void ShowInterstitial() => Ad();
	public void ShowAppLovin() => Ad();
	public void ShowApLovinRewardedVideo() => Ad();
	public void ShowApplovinStartapp() => Ad();
	public void ShowUnityAdmobStartapp() => Ad();
	public void ShowHeyzappAmobStartapp() => Ad();
	public void ShowUnityHeyzappapplovinStartappadmob() => Ad();
}

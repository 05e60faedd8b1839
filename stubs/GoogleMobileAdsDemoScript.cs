// Stand-in for the mobile ad service script, which is not rebuilt: it shows nothing and opens
// nothing; each call writes one line naming what was asked. See README.md.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public void showI()
	{
		Debug.Log("Ads: interstitial asked for");
	}

	public void showB()
	{
		Debug.Log("Ads: banner asked for");
	}

	public void MoreGamesLink()
	{
		Debug.Log("Ads: more games link asked for");
	}

	public void RateUsLink()
	{
		Debug.Log("Ads: rate us link asked for");
	}
}

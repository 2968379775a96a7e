// Stand-in for the Mobilecore ad plug-in, an ad service that is not rebuilt: interstitials are only logged.
using UnityEngine;

namespace UnityAndroid
{
	public class MobilecoreAndroid
	{
		public MobilecoreAndroid(string devHash, int logLevel, GameObject listener, string[] adUnits)
		{
		}

		public void ShowInterstitial() { Debug.Log("Mobilecore ShowInterstitial"); }
	}
}

using UnityEngine;

public class LeadBolt: MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		LoadAds();
	}
	
	private void LoadAds(){
		AndroidJavaClass unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject current_activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity");
		
		// The wrapper needs the current activity; the using block releases the Java object once
		// both ads are requested.
		using(AndroidJavaObject lbInstance = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", current_activity)){
			//interstitial ad
			lbInstance.Call("loadAd","YOUR_AD_ZONE_ID");
			lbInstance.Call("loadAudioAd","YOUR_AUDIO_AD_ZONE_ID");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

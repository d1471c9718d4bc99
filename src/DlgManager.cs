/*
 * Drives the pause and game-over dialogs from a shared numeric status, where 1 resumes play, 3
 * checks for game over and 4 pauses.
 */
using UnityEngine;

public class DlgManager : MonoBehaviour {
	public GameObject main_menu;
	public GameObject dlg_game_over;
	public GameObject dlg_game_pause;
	float game_over_count = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {
		if( Input.GetKeyDown(KeyCode.Escape) ) {
			GameShareData.game_status = 4;            
        }

		switch( GameShareData.game_status ) {
		case 1:
			Time.timeScale = 1;
			dlg_game_over.SetActive(false);
			break;

		case 3: // Customer score is bottom.
			// The check runs only after the summed Time.deltaTime passes 3. The player loses when
			// coins are negative or both coins and fuel are zero; otherwise status 1 gives another
			// chance.
			if( game_over_count > 3) {
				float total_coin = PlayerPrefs.GetFloat("total_coins",0);
				float fuel_coin = PlayerPrefs.GetFloat("fuel_amount",0);
				if( total_coin < 0 || (total_coin == 0 && fuel_coin ==0) ) {
					dlg_game_over.SetActive(true);
					Time.timeScale = 0;
					AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
					AndroidJavaObject plugin = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", currentActivity);
					using(plugin) {
						plugin.Call("loadAd", "YOUR_LEADBOLT_AD_ID");
						plugin.Call("loadAudioAd", "YOUR_LEADBOLT_AUDIO_AD_ID");
					}
				} else {
					GameShareData.game_status = 1;//offer last chance.
				}
				game_over_count = 0;
			}
			// Once time is frozen Time.deltaTime is zero, so the counter stops growing and the ad
			// calls are not repeated.
			game_over_count += Time.deltaTime;
			break;

		case 4://Pause menu
			dlg_game_pause.SetActive(true);
			Time.timeScale = 0;
			break;
		default:
			
			break;		
	}
	}
}

/*
 * Handles a menu button click by matching the clicked object's name. Each recognised name sets the
 * time scale, hides or shows panels, or loads a scene, and writes a status code to
 * GameShareData.game_status for other code to read.
 */
using UnityEngine;

public class MenuProcess : MonoBehaviour {

	public GameObject loader;
	public GameObject parent;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		// Names are compared exactly, so a button with any other name does nothing.
		if( this.gameObject.name == "Play" ){
			Time.timeScale = 1f;
			parent.SetActive( false );
			loader.SetActive( true );			
			// GetFloat returns 0 for missing keys, so both values are set to 100 only when neither
			// has been stored or both are used up.
			if( (PlayerPrefs.GetFloat( "total_coins" ) <= 0) && (PlayerPrefs.GetFloat( "fuel_amount" ) <= 0) ){
				PlayerPrefs.SetFloat( "total_coins", 100 );
				PlayerPrefs.SetFloat( "fuel_amount", 100 );
			}
			
			GameShareData.game_status = 1;
		}
		
		if( this.gameObject.name == "EndGame" ){
			Time.timeScale = 0;
			Application.LoadLevel( 0 );
			
			GameShareData.game_status = 2;
		}
		
		if( this.gameObject.name == "Shop" ){
			Time.timeScale = 0;
			parent.SetActive( false );
			loader.SetActive( true );	
			
			GameShareData.game_status = 5;
		}
		
		if( this.gameObject.name == "Retry" ){
			Time.timeScale = 1;
			parent.SetActive( false );
			// Shared game state is reset before the status returns to 1.
			GameShareData.retry_game();
			GameShareData.game_status = 1;
		}
		
		if( this.gameObject.name == "Resume" ){
			Time.timeScale = 1;
			parent.SetActive( false );	
			
			GameShareData.game_status = 1;
		}
		
		if( this.gameObject.name == "OtherGames" ){
			Application.OpenURL( "http://mobile.gamestudio.example" );	
		}
	}
}

/*
 * Shows the saved coin total as a counter that eases toward the PlayerPrefs value, and flashes the
 * size of each change in green or red. Early OnGUI calls only measure the text box. Later calls
 * step the count, draw the bar and icon, and fade the change label.
 */
using UnityEngine;

public class CoinMeter : MonoBehaviour {

	public Texture coin_bg;
	public Texture coin_sign;
	public Texture top_bar;
	public GUIStyle coin_text_style;
	Rect r = new Rect(0,0,0,0);
	float effect_height = 0;
	float current_coin;
	float coin_diff = 0;
	bool coin_sync = false;
	float delta_time;
	// Use this for initialization
	void Start () {
		current_coin = PlayerPrefs.GetFloat("total_coins");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {
		if( r.width <= 1 ) {
			coin_text_style.fontSize = Screen.height/30;
			// Sized from an eight-digit sample. Early GUI passes can give a degenerate rect, so
			// measuring repeats until the width is real.
			r = GUILayoutUtility.GetRect(new GUIContent("12345678"),coin_text_style);
			if( r.width > 1 ) { //First render
				r.height *= 2f;
				r.x = r.height;
				r.y = 0;
			}

			if( gameObject.name == "MainMenu") {
				Time.timeScale = 0;
			}

			return;
		}

		float total_coin = PlayerPrefs.GetFloat("total_coins");

		if( Mathf.Abs(total_coin-current_coin) < 1 ) {
			current_coin = total_coin;
			coin_sync = false;
			effect_height = 0;
		} else {
			// The gap is captured once per change, so the label keeps the first difference until
			// the counter catches up.
			if( coin_sync == false ) {
				coin_sync = true;
				effect_height = r.height*1.2f;
				coin_diff = total_coin - current_coin;
			}

			// From 0 toward 100 this shows 10, 19, 27.1 and onward, then snaps to the total once
			// within 1.
			current_coin += (total_coin - current_coin)/10;
		}

		coin_text_style.fontSize = Screen.height/30;

		if( Time.timeScale == 0 ) {
			GUI.DrawTextureWithTexCoords(new Rect(0,0,Screen.width,r.height),top_bar,new Rect(0,0,1,1));
		}
		GUI.DrawTextureWithTexCoords(new Rect(0,0,r.height*2,r.height),coin_sign,new Rect(0,0,1,1));
		GUI.DrawTextureWithTexCoords(r,coin_bg,new Rect(0,0,1,1));

        GUI.Label(new Rect(r.x, r.y, r.width*0.8f, r.height), current_coin.ToString("#,#0"), coin_text_style);

		// Effect for changing coin
		if( effect_height > 1 && Time.timeScale  > 0 ) {
			coin_text_style.fontSize = Screen.height/30;

			if( coin_diff > 0 ) {
				coin_text_style.normal.textColor = new Color32(0,255,0,255);
				GUI.Label(new Rect(r.x,r.y+r.height*0.1f,r.width*0.8f,effect_height),coin_diff.ToString("+#,#"),coin_text_style);
			} else {
				coin_text_style.normal.textColor = new Color32(255,0,0,255);
				GUI.Label(new Rect(r.x,r.y+r.height*0.1f,r.width*0.8f,effect_height),coin_diff.ToString("#,#"),coin_text_style);
			}

			coin_text_style.normal.textColor = new Color32(13,13,13,255);
			coin_text_style.fontSize = Screen.height/40;
		}

		if( delta_time > 0.05f ) {
			// Shrinks by 5% of the box height per step, so the label lasts roughly 24 steps.
			effect_height -= r.height*0.05f;
			delta_time = 0.0f;
		}

		delta_time += Time.deltaTime;
	}
}

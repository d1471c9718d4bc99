/*
 * Draws a mood face and a partly filled four-star bar in the top-right corner from the happy and
 * angry customer counts loaded from PlayerPrefs.
 */
using UnityEngine;

public class CustomerManager : MonoBehaviour {
	public GUIStyle text_style;

	Rect r;

	public Texture happy_customer;
	public Texture angry_customer;
	public Texture review_star_bg;
	public Texture review_star;

	// Use this for initialization
	void Start () {
		GameShareData.angry_customer = PlayerPrefs.GetInt("angry_num",0);
		GameShareData.happy_customer = PlayerPrefs.GetInt("happy_num",0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {
		if( Time.timeScale ==0 ) return;

		if( r.width <= 1 ) {
			r = GUILayoutUtility.GetRect(new GUIContent("12345"), text_style);
			if(r.width > 1) {
				r.height *=2;
			}
		}

		r.width = r.height;
		r.x = Screen.width - r.width * 6;
		r.y = 0;

		 // Zero happy customers gives 0, which also avoids dividing by zero. 3 happy and 1 angry
		 // gives 0.75, a happy face and three stars, while exactly 0.5 shows the angry face.
		 float rate = GameShareData.happy_customer == 0 ? 0 : GameShareData.happy_customer * 1.0f / (GameShareData.angry_customer + GameShareData.happy_customer);
        GUI.DrawTexture(r, rate > 0.5 ? happy_customer : angry_customer);

		GUI.DrawTexture(new Rect(r.x + r.width,0,r.width*4,r.height),review_star_bg);

		GUI.DrawTextureWithTexCoords(new Rect(r.x + r.width,0,r.width*4*rate,r.height),review_star,new Rect(0,0,rate,1));
	}
}

/*
 * Shows any pending GameShareData.message in a label, plays the tween forward and then back when
 * it finishes, and clears the message so it shows only once.
 */
using UnityEngine;

public class MessageAction : MonoBehaviour {

	public UILabel    message_box;		
	public UITweener message_effect;		

	void Start(){}
	void Update(){}
	
	void OnGUI(){
		if( GameShareData.message == string.Empty ){
			return;
		}
		
		message_box.text = GameShareData.message;

		message_effect.Play( true );

		// The true argument makes this handler run once and then be removed.
		EventDelegate.Add( message_effect.onFinished, delegate() {
			message_effect.Play( false );
		}, true);
		
		GameShareData.message = string.Empty;
	}
}

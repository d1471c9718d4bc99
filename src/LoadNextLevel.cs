/*
 * Each time the object is enabled it starts loading scene index 1 in the background, and on every
 * GUI pass it copies the load's progress onto the slider.
 */
using UnityEngine;
using System.Collections;

public class LoadNextLevel : MonoBehaviour
{
	private AsyncOperation async;
	public  UISlider       progress;
	
	private void LoadLevelAsync( string levelName ){
		async = Application.LoadLevelAsync( levelName );
		Load();
	}
	
	private void LoadLevelAsync( int levelIndex ){
		async = Application.LoadLevelAsync( levelIndex );
		Load();
	}
	
	IEnumerator Load(){
		yield return async;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable(){
		LoadLevelAsync(1);
	}
	
	void OnGUI(){
		// async stays null until OnEnable starts a load, so the slider is left alone before then.
		if( async != null ){
			progress.value = async.progress;
			Debug.Log( progress.value );
		}
	}
}

using UnityEngine;
using System.Collections;

public class LoadNextLevel : MonoBehaviour
{
	private AsyncOperation async;
	public  UISlider       progress;
	
	private void SyncLoadLevel( string levelName ){
		async = Application.LoadLevelAsync( levelName );
		Load();
	}
	
	private void SyncLoadLevel( int levelName ){
		async = Application.LoadLevelAsync( levelName );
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
	
	/// <summary>
	/// Enabling this object starts loading scene index 1.
	/// </summary>
	void OnEnable(){
		SyncLoadLevel(1);
	}
	
	void OnGUI(){
		// async is null until loading starts; progress rises from 0 towards 1.
		if( async != null ){
			progress.value = async.progress;
			Debug.Log( progress.value );
		}
	}
}

/*
 * Fixes the camera aspect, stores SCREEN as 1, waits four seconds, then loads GamePlay in the
 * background while Update logs its progress.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	
	AsyncOperation async;
	
	IEnumerator Start()
	{
		Camera.main.aspect		= 1.666667f;
		PlayerPrefs.SetInt("SCREEN", 1);
		yield return new WaitForSeconds(4.0f);
		
		async = Application.LoadLevelAsync("GamePlay");
		
  		yield return async;
	}
	
	void Update()
	{
		if(async != null)
		{
			Debug.Log("Update "+ Time.time + " " + async.progress);
		}
	}
	
}

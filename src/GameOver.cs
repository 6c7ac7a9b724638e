/*
 * Counts the shown score up from zero in steps of five while a sound plays, then shows the exact
 * text of scoreText and mutes the sound.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {
	public GUIText scoreText = null;
	private GUIText score;
	
	IEnumerator Start()
	{
		score					= transform.FindChild("Score").guiText;
		// Font size scales with screen width: 80 at 800 pixels wide, 160 at 1600.
		score.fontSize			= (int)(80.0f * (Screen.width/800.0f));
		
		int i = 0;
		
		
		
		int value				= int.Parse(scoreText.text);
		
		yield return new WaitForSeconds(0.5f);
		
		audio.Play();
		do {
			yield return new WaitForSeconds(0.001f);
			i += 5;
			score.text = i.ToString("D4");
		}while(i < value);
		
		score.text			= scoreText.text;
		audio.mute			= true;
	}
}

/*
 * Turns level-button clicks into scene loads through GameManager, playing sound index 8 first.
 * Each scene name is built from a group prefix and the level number, and level 1 of groups 1 to 3
 * goes to an intro scene instead.
 */
using UnityEngine;

public class LevelsButton : MonoBehaviour {

    public void GoToLevelG1(int level)
    {
		//play sound
		GameManager.Instance.SoundManager.Play (8);
		
		if(level == 1)
		{
			GameManager.Instance.LoadLevel("G1Intro"); //g1 intro
		}else{
			// For example, level 3 loads "Level1_3", so a scene with that exact name must exist.
			GameManager.Instance.LoadLevel("Level1_"+level);
		}
    }
	public void GoToLevelG2(int level)
	{
		//play sound
		GameManager.Instance.SoundManager.Play (8);
		
		if(level == 1)
		{
			GameManager.Instance.LoadLevel("G2Intro"); //g2 intro
		}else{
			GameManager.Instance.LoadLevel("Level2_"+level);
		}
	}		
	
	public void GoToLevelG3(int level)
	{
		//play sound
		GameManager.Instance.SoundManager.Play (8);
		
		if(level == 1)
		{
			GameManager.Instance.LoadLevel("G3Intro"); //g3 intro
		}else{
			GameManager.Instance.LoadLevel("Level3_"+level);
		}
	}		
	
	public void GoToLevelG4(int level)
	{
		//play sound
		GameManager.Instance.SoundManager.Play (8);
		// Group 4 has no intro branch, so level 1 loads "Level4_1".
		GameManager.Instance.LoadLevel("Level4_"+level);
	}	
	/// <summary>
	/// Passes any scene name straight through, for buttons that are wired with a string.
	/// </summary>
	public void LoadLevel(string levelname)
	{
		GameManager.Instance.LoadLevel(levelname);
	}
	



}

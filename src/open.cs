using UnityEngine;
using System.Collections;

/// <summary>
/// Splash screen: waits a fixed time and then loads the start menu.
/// </summary>
public class open : MonoBehaviour {
	public string startMenuScene;
	// Use this for initialization
	void Start () {
		StartCoroutine(goForGame());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator goForGame(){
		// Scaled seconds, so setting timeScale to 0 would hold the splash.
		yield return new WaitForSeconds(4);
		Application.LoadLevel(startMenuScene);
		}
}

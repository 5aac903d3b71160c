/*
 * Escape toggles a pause panel unless isFinalOut is set. On pause, the fader runs PauseScene, the
 * game pauses after 0.3 s, and the panel slides from the canvas top down to y 0. Continue stops
 * pending coroutines, restarts the fader and slides the panel back up, and the game resumes only
 * when that slide ends. Home and Options resume the game before they load a scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

enum faderState {
	startScene,
	endScene,
	doNothing,
	pauseScene
};


public class PauseMenu : MonoBehaviour {
	
	/// <summary>
	/// WormholeGoal sets this when the final menu opens, and from then on Escape is ignored.
	/// </summary>
	public bool isFinalOut = false;
	RectTransform UIFrame;
	RectTransform canvas;
	DoneSceneFadeInOut Fader;
	float topUIFrameYPos;
	float botUIFrameYPos;
	bool isPaused = false;
	
	// Use this for initialization
	void Start () {
		Fader = GameObject.Find("ScreenFader").GetComponent<DoneSceneFadeInOut>();
		UIFrame = GameObject.Find("Panel").GetComponent<RectTransform>();
		canvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
		// The hidden position is y equal to the canvas height, and the shown position is y 0.
		topUIFrameYPos = canvas.rect.height;
		botUIFrameYPos = 0;
		UIFrame.transform.localPosition = new Vector3(UIFrame.transform.localPosition.x, topUIFrameYPos, UIFrame.transform.localPosition.z);//set initial position to canvas top
	}
	
	// Update is called once per frame
	void Update () {
        if (!isFinalOut) {
            if (Input.GetKeyUp(KeyCode.Escape)) {
                if (!isPaused) {
			        Fader.PauseScene();
					StartCoroutine(WaitForFade());
					StartCoroutine(MoveUIIn());
					// The flag flips at once rather than when the fade ends, so a second Escape
					// within the 0.3 s goes to ContinueClicked.
					isPaused = !isPaused;
		        } else {
					ContinueClicked();
				}	
            }
        }
		
	}
	
	public void HomeClicked()
	{	
		// Resuming first keeps the paused state set by WaitForFade from carrying into the loaded
		// scene.
		GameManager.ResumeGame();
		GameManager.Instance.SoundManager.Play(8);//play sound
		GameManager.Instance.LoadLevel("MainMenu");		
	}
	
	public void ContinueClicked()
	{	
		EventSystem.current.SetSelectedGameObject(null);
		GameManager.Instance.SoundManager.Play(8);//play sound
		// Stops a pause still waiting in WaitForFade and the slide-in, if Escape came back quickly.
		StopAllCoroutines();
		Fader.StartScene();
		StartCoroutine(MoveUIOut());
		isPaused = !isPaused;
	}
	
	public void OptionsClicked()
	{	
		GameManager.ResumeGame();
		GameManager.Instance.SoundManager.Play(8);//play sound
		BackButton.LastLevelName = Application.loadedLevelName;
		GameManager.Instance.LoadLevel("Options");		
	}
	
	IEnumerator WaitForFade()
	{
		yield return new WaitForSeconds(0.3f);
		GameManager.PauseGame();
	}
	
	IEnumerator MoveUIIn()
	{
		
		float i = 0;
		float rate = 2;
		Vector3 startPos = UIFrame.transform.localPosition;
		Vector3 endPos = new Vector3(startPos.x,botUIFrameYPos, startPos.z);
		while(i<1)
		{
			// A rate of 2 brings i to 1 after about 0.5 s, and Lerp clamps any overshoot to the
			// end position.
			i += Time.deltaTime * rate;
			UIFrame.transform.localPosition = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
		//just to reaffirm the value in case it gets stuck at the edge
		UIFrame.transform.localPosition = new Vector3(UIFrame.transform.localPosition.x, botUIFrameYPos, UIFrame.transform.localPosition.z);
		
	}
	
	IEnumerator MoveUIOut()
	{
		
		float i = 0;
		float rate = 4;
		Vector3 startPos = UIFrame.transform.localPosition;
		Vector3 endPos = new Vector3(startPos.x, topUIFrameYPos, startPos.z);
		while(i<1)
		{
			// A rate of 4 halves the slide to about 0.25 s.
			i+=Time.deltaTime *rate;
			UIFrame.transform.localPosition = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
		GameManager.ResumeGame();
		UIFrame.transform.localPosition = new Vector3(UIFrame.transform.localPosition.x, topUIFrameYPos, UIFrame.transform.localPosition.z);		
	}
}

/*
 * Binds the options screen's music slider, sound-effect slider and advanced-controls toggle to the
 * live audio sources and to GameController. Start copies the current values into the widgets, and
 * each change handler writes the new value back and saves it to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;


public class Options : MonoBehaviour {
	
	public Slider MusicSlider;
	public Slider SFXSlider;
	public Toggle ACToggle;
	
	// Use this for initialization
	void Start () {
		MusicSlider.value = GameManager.Instance.MusicManager.GetComponent<AudioSource>().volume;
		// The effect source holds half the slider value, so doubling it here restores the slider
		// position: a volume of 0.4 shows as 0.8.
		SFXSlider.value = GameManager.Instance.SoundManager.GetComponent<AudioSource>().volume * 2f;
		ACToggle.isOn = GameController.AdvancedControls;
	}
	
	
	
	public void ChangeMusicSlider(Slider slider)
	{
		GameManager.Instance.MusicManager.GetComponent<AudioSource>().volume = slider.value;
		GameManager.Instance.MusicManager.MaxVolume = slider.value;
		PlayerPrefs.SetFloat("MusicVolume", slider.value);
	}	
	
	public void ChangeSFXSlider(Slider slider)
	{
		// The value is halved both for the live source and for the saved pref, which matches the
		// doubling in Start.
		GameManager.Instance.SoundManager.GetComponent<AudioSource>().volume = slider.value / 2f ;
		PlayerPrefs.SetFloat("SFXVolume", slider.value/2f);
		// Plays the source right away so the new level can be heard.
		GameManager.Instance.SoundManager.GetComponent<AudioSource>().Play();
	}	
	
	public void ToggleAdvancedControls(Toggle toggle)
	{
		if(toggle.isOn)
		{
			GameController.AdvancedControls = true;
			PlayerPrefs.SetInt("AdvancedControls", 1);
		}else
		{
			GameController.AdvancedControls = false;
			PlayerPrefs.SetInt("AdvancedControls", 0);
		}
	}
	
	public void OpenPopup(GameObject popup)
	{
		popup.SetActive(true);
	}
	
	public void ClosePopup(GameObject popup)
	{
		popup.SetActive(false);
	}
}

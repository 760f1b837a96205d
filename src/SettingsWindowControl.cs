/*
 * A settings window for music and effects volume, tips and language, all held in MainVars. Each
 * change applies at once and sets dataSave. windowClose calls MainVars.dataSave(false) only when
 * something changed since that open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class SettingsWindowControl : MonoBehaviour
{
	//UI Elements
		public Animator windowAnim;
		public Button[] keyList;
		public AudioSource audioMusic;
		public AudioSource audioFX;
		public Text musicText;
		public Text fxText;
		public GameObject tipCheckbox;
		public MainMenuControl menuControl;
		public EventSystem eventSystem;

	//Process
		private bool isInit = true;
		private bool windowStatus;
	
		private bool restarted; //Removes overlay
	
		private bool dataSave; //Any change must save data

	public void Update()
	{
		if (isInit)
		{
			isInit = false;
			setKeys();
		}
			else if (restarted)
			{
				if (transform.Find("Window").gameObject.activeSelf) restarted = false;
			}
	}

	public void windowOpen()
	{
		if (!windowStatus)
		{
			windowStatus = true;
			windowAnim.SetTrigger("Open");
			setCheckboxes();
			musicText.text = (MainVars.musicVolume * 100).ToString("0") + "%";
			fxText.text = (MainVars.fxVolume * 100).ToString("0") + "%";
			restarted = true;
			// Reset on every open so that closing without changes skips saving.
			dataSave = false;
		}
	}

	public void windowClose()
	{
		if (windowStatus)
		{
			windowStatus = false;
			windowAnim.SetTrigger("Close");

			if (dataSave) MainVars.dataSave(false);
		}
	}

	public void addMusic()
	{
		// Volume moves in 0.1 steps clamped to 0..1 and is shown as a percentage, e.g. 0.7 shows
		// "70%".
		MainVars.musicVolume += 0.1f;
		if (MainVars.musicVolume > 1) MainVars.musicVolume = 1;
		audioMusic.volume = MainVars.musicVolume;
		musicText.text = (MainVars.musicVolume * 100).ToString("0") + "%";
		dataSave = true;
	}
	
	public void decMusic()
	{
		MainVars.musicVolume -= 0.1f;
		if (MainVars.musicVolume < 0) MainVars.musicVolume = 0;
		audioMusic.volume = MainVars.musicVolume;
		musicText.text = (MainVars.musicVolume * 100).ToString("0") + "%";
		dataSave = true;
	}
	
	public void addFX()
	{
		MainVars.fxVolume += 0.1f;
		if (MainVars.fxVolume > 1) MainVars.fxVolume = 1;
		audioFX.volume = MainVars.fxVolume;
		// Plays the effects source so the new level can be heard right away.
		audioFX.Play();
		fxText.text = (MainVars.fxVolume * 100).ToString("0") + "%";
		dataSave = true;
	}
	
	public void decFX()
	{
		MainVars.fxVolume -= 0.1f;
		if (MainVars.fxVolume < 0) MainVars.fxVolume = 0;
		audioFX.volume = MainVars.fxVolume;
		audioFX.Play();
		fxText.text = (MainVars.fxVolume * 100).ToString("0") + "%";
		dataSave = true;
	}
	
	public void setTips()
	{
		// Toggles tips, and setCheckboxes mirrors the new value on the checkbox.
		MainVars.showTips = !MainVars.showTips;
		setCheckboxes();
		dataSave = true;
	}
	
	public void setLanguage(int lngIndex)
	{
		// Stores the chosen language code and has the menu apply it through setLanguage(false).
		MainVars.lngCode = lngIndex;
		menuControl.setLanguage(false);
		dataSave = true;
	}
	
		private void setKeys()
		{
			for (var i = 0; i < keyList.Length; i++)
			{
				var sps = keyList[i].spriteState;
				sps.highlightedSprite = null;
				keyList[i].spriteState = sps;
			}
		}
		
		private void setCheckboxes()
		{
			tipCheckbox.SetActive(MainVars.showTips);
		}
}

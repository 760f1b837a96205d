/*
 * A level select window laid out as 10 chapters of 10 level buttons on a board that slides 500
 * units per chapter. windowOpen picks the chapter holding MainVars.playerLevel, builds all 100
 * buttons and locks them, then calls setChapter to unlock the reachable levels of that chapter.
 * The arrow keys lock everything, change currentChapter and set chapterTransit to ±500. Update
 * eases the offset back to zero and calls setChapter, which re-enables input. windowClose destroys
 * the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

[System.Serializable]
public class SelectLevelWindowControl : MonoBehaviour
{
	//UI Elements
		public Animator windowAnim;
		public RectTransform scrollBoard;
		public Sprite levelOpenImage;
		public Sprite levelClosedImage;
		public AudioSource selectSound;
		public MainMenuControl menuControl;
		public Button[] keyList;
		public EventSystem eventSystem;
	
	//Process
		private int lastChapter = 10;
		private List<GameObject> buttonList = new List<GameObject>();
	
		private bool windowStatus;
		private bool isInit = true;

		/// <summary>
		/// currentChapter is a 0-based chapter index held as a float, and chapterTransit is the
		/// slide offset still remaining in board units.
		/// </summary>
		private float currentChapter;
		private float chapterTransit;
	
		private bool keysEnabled = true;
	
		private bool restarted; //Removes overlay
	
	public void Update()
	{
		if (isInit)
		{
			isInit = false;
			if (selectSound != null) selectSound.volume = MainVars.fxVolume;
		}
			else if (restarted)
			{
				if (transform.Find("Window").gameObject.activeSelf) restarted = false;
			}
				else if (windowStatus)
				{
					// chapterTransit moves toward zero at 2500 units per second, so a 500-unit
					// slide takes 0.2 s. The board x is 10 - (currentChapter * 500 +
					// chapterTransit). Going right from chapter 0 makes currentChapter 1 and the
					// transit -500, so the board starts at x 10 and ends at -490.
					if (chapterTransit < 0)
					{
						chapterTransit += (Time.deltaTime * 500) * 5;
						
						if (chapterTransit >= 0)
						{
							chapterTransit = 0;
							setChapter();
						}
							else scrollBoard.anchoredPosition = new Vector3(10 - ((currentChapter * 500) + chapterTransit), 0, 0);
					}
						else
						{
							// When chapterTransit is already 0, this branch drives it below zero
							// and snaps it straight back, so setChapter also runs on every idle
							// frame while the window is open.
							chapterTransit -= (Time.deltaTime * 500) * 5;
						
							if (chapterTransit <= 0)
							{
								chapterTransit = 0;
								setChapter();
							}
								else scrollBoard.anchoredPosition = new Vector3(10 - ((currentChapter * 500) + chapterTransit), 0, 0);
						}
				}
	}

	public void windowOpen()
	{
		if (!windowStatus)
		{
			windowStatus = true;
			restarted = true;
			windowAnim.SetTrigger("Open");
			// Converts the player's level to its chapter: level 23 gives 22, and (22 - 22 % 10) /
			// 10 = 2.
			currentChapter = modulus(MainVars.playerLevel - 1, 10);
			// getButtons must run before lockButtons, setKeys and setChapter, which all index into
			// buttonList.
			getButtons();
			lockButtons();
			setKeys();
			setChapter();
		}
	}

	public void windowClose()
	{
		if (windowStatus)
		{
			lockButtons();
			unloadButtons();
			
			windowStatus = false;
			windowAnim.SetTrigger("Close");
		}
	}
	
	public void setLeftKey()
	{
		if (currentChapter > 0 && keysEnabled)
		{
			lockButtons();
			currentChapter -= 1;
			
			// A positive offset for a leftward move, so the board starts at the old chapter's
			// position and slides to the new one.
			chapterTransit = 500;
			if (selectSound != null) selectSound.Play();
		}
	}

	public void setRightKey()
	{
		if (currentChapter < lastChapter - 1 && keysEnabled)
		{
			lockButtons();
			currentChapter += 1;
			
			chapterTransit = -500;
			if (selectSound != null) selectSound.Play();
		}
	}
	
		private void keyCheck()
		{
			keyList[1].interactable = currentChapter > 0;
			keyList[2].interactable = currentChapter < lastChapter - 1;
		}
	
		private void getButtons()
		{
			unloadButtons();
			
			// Buttons are created in chapter, line and column order, so list index i is level i +
			// 1 and chapter c holds indices c*10 to c*10+9.
			for (var chapter = 1; chapter <= lastChapter; chapter++) //1-10 (last)
			{
				for (var line = 1; line <= 2; line++) //1-2
				{
					for (var col = 1; col <= 5; col++) //1-5
					{
						var tempTransform = transform.Find("Window").transform.Find("Background").transform.Find("Content").transform.Find("Board").transform.Find("Chapter (" + chapter.ToString("0") + ")").transform.Find("Line (" + line.ToString("0") + ")").transform;
						var tempIndex = buttonList.Count;
						var tempLevel = tempIndex + 1;
						
						buttonList.Add(Instantiate(FileManager.UIObjectLoad("LevelButton"), tempTransform));
						// Five columns spaced 100 apart, from x -200 to 200.
						buttonList[tempIndex].GetComponent<RectTransform>().anchoredPosition = new Vector3(-200 + ((col -1) * 100),0,0);
						buttonList[tempIndex].transform.Find("Text").GetComponent<Text>().text = tempLevel.ToString("0");
						
						// MainVars.levelBuffer holds the stars per level, and 0 to 3 star images
						// are shown from it.
						buttonList[tempIndex].transform.Find("Stars").gameObject.transform.Find("Star (1)").gameObject.SetActive(MainVars.levelBuffer[tempIndex] > 0);
						buttonList[tempIndex].transform.Find("Stars").gameObject.transform.Find("Star (2)").gameObject.SetActive(MainVars.levelBuffer[tempIndex] > 1);
						buttonList[tempIndex].transform.Find("Stars").gameObject.transform.Find("Star (3)").gameObject.SetActive(MainVars.levelBuffer[tempIndex] > 2);
						
						buttonList[tempIndex].GetComponent<LevelButton>().setButton(tempLevel, menuControl);
					}
				}
			}
		}
		
		private void unloadButtons()
		{
			for (var i = 0; i < buttonList.Count; i++) Destroy(buttonList[i]);
			buttonList.Clear();
		}
		
		/// <summary>
		/// Disables navigation and every level button until setChapter re-enables them.
		/// </summary>
		private void lockButtons()
		{
			keysEnabled = false;
			
			for (var i = 0; i < buttonList.Count; i++) buttonList[i].GetComponent<Button>().interactable = false;
		}
		
		private void setChapter()
		{
			// Only levels up to MainVars.gameLevel become clickable. With gameLevel 13 in chapter
			// 1, indices 10 to 12 (levels 11 to 13) are enabled.
			for (var i = 0; i < 10; i++) if ((currentChapter * 10) + i < MainVars.gameLevel) buttonList[(int)((currentChapter * 10) + i)].GetComponent<Button>().interactable = true;
			scrollBoard.anchoredPosition = new Vector3(10 - (currentChapter * 500), 0, 0);
			keysEnabled = true;
			keyCheck();
		}
		
		private float modulus(float modValue, float modNumber)
		{
			// For non-negative input this is floor division.
			return (modValue - (modValue % modNumber)) / modNumber;
		}
		
		private void setKeys()
		{
			for (var i = 0; i < keyList.Length; i++)
			{
				var sps = keyList[i].spriteState;
				sps.highlightedSprite = null;
				keyList[i].spriteState = sps;
			}
			
			for (var i = 0; i < buttonList.Count; i++)
			{
				var sps = buttonList[i].GetComponent<Button>().spriteState;
				sps.highlightedSprite = null;
				buttonList[i].GetComponent<Button>().spriteState = sps;
			}
			
			for (var i = 0; i < buttonList.Count; i++) //Button list
			{
				// Buttons for levels up to MainVars.gameLevel get the open sprite, and the rest
				// get the closed one.
				if (i < MainVars.gameLevel) buttonList[i].GetComponent<Image>().sprite = levelOpenImage;
					else buttonList[i].GetComponent<Image>().sprite = levelClosedImage;
			}
		}
}

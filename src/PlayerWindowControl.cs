/*
 * A character picker window that previews one character at a time and lets the player select or
 * buy it. playerIndex starts at MainVars.playerIndex on open and the arrow keys move it within 0
 * to MainVars.lastPlayer. Each move replaces the instantiated preview and shows keyList[3] for an
 * unlocked character, or keyList[4] plus a purchase tag for a locked one. canSelect is cleared
 * during each action so overlapping calls are ignored. Selecting writes the index to MainVars,
 * saves and returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;

[System.Serializable]
public class PlayerWindowControl : MonoBehaviour
{
	//UI Elements
		public Animator windowAnim;
		public Animator effectAnim;
		public Transform imagePath;
		public MainMenuControl menuControl;
		public Button[] keyList;
		public GameObject purchaseTag;
		public Text[] purchaseText;
		public IAPButton purchaseID;
		public EventSystem eventSystem;

	//Process
		private bool isInit = true;
		private bool windowStatus;
		private GameObject playerObject;
		
		private int playerIndex;
		
		private bool canSelect = true;

		private bool restarted; //Removes overlay		

	public void Update()
	{
		if (isInit)
		{
			isInit = false;
			setKeys();
		}
			else if (restarted)
			{
				if (transform.Find("Window").gameObject.activeSelf)
				{
					restarted = false;
					// A character counts as unlocked if it is owned, if its index is below 2, or
					// if MainVars.gameLevel has reached (index - 1) * 10, so index 3 needs level
					// 20.
					var blockLevel = (playerIndex -1) * 10;
					
					if (MainVars.charBuffer[playerIndex] || playerIndex < 2 || blockLevel <= MainVars.gameLevel)
						enableKeys(true, 3);
						
						else enableKeys(true, 4);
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
			playerIndex = MainVars.playerIndex;
			loadChar(false);
			keyCheck();
			canSelect = true;
		}
	}
	
	public void setLeftKey()
	{
		if (playerIndex > 0 && canSelect)
		{
			canSelect = false;
			playerIndex -= 1;
			loadChar(true);
			keyCheck();
			canSelect = true;
		}
	}
	
	public void setRightKey()
	{
		if (playerIndex < MainVars.lastPlayer && canSelect)
		{
			canSelect = false;
			playerIndex += 1;
			loadChar(true);
			keyCheck();
			canSelect = true;
		}
	}
	
	public void selectCharacter()
	{
		if (canSelect)
		{
			canSelect = false;
			unloadChar();
			MainVars.playerIndex = playerIndex;
			MainVars.dataSave(false);
			menuControl.setLanguage(true);
			menuControl.menuReturn();
		}
	}

	public void purchaseCharacter()
	{
		if (canSelect)
		{
			canSelect = false;
			enableKeys(false, 0);
			// MainVars.dataLoad runs before the ownership flag is set, and the result is then
			// saved with dataSave(true).
			MainVars.dataLoad();
			MainVars.charBuffer[playerIndex] = true;
			MainVars.dataSave(true);
			// Reloading the preview hides the purchase tag and swaps keyList[4] for keyList[3] now
			// that the character is owned.
			loadChar(true);
			enableKeys(true, 3);
			canSelect = true;
		}
	}
	
	public void purchaseStart()
	{
		enableKeys(false, 0);
	}
	
	public void purchaseFail()
	{
		enableKeys(true, 4);
	}
	
		/// <summary>
		/// Disabling turns off every key. Enabling turns every key on, and then keyCheck re-applies
		/// the arrow bounds.
		/// </summary>
		private void enableKeys(bool keyStatus, int startKey)
		{
			if (!keyStatus)
			{
				for (var i = 0; i < keyList.Length; i++) keyList[i].interactable = keyStatus;
				return;
			}
			
				for (var i = 0; i < keyList.Length; i++) keyList[i].interactable = keyStatus;
				keyCheck();
		}
	
	
		private void keyCheck()
		{
			// keyList[1] and keyList[2] are usable only when a lower or higher index exists.
			keyList[1].interactable = playerIndex > 0;
			keyList[2].interactable = playerIndex < MainVars.lastPlayer;
		}

	public void windowClose()
	{
		if (windowStatus)
		{
			windowStatus = false;
			windowAnim.SetTrigger("Close");
		}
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
	
	public void selectClose()
	{
		if (canSelect)
		{
			canSelect = false;
			unloadChar();
			menuControl.menuReturn();
		}
	}

		private void loadChar(bool makeEffect)
		{
			var blockLevel = (playerIndex -1) * 10;
			// The previous preview is destroyed first so only one character instance lives under
			// imagePath.
			unloadChar();
			playerObject = Instantiate(FileManager.playerSelectLoad(playerIndex), imagePath);
			playerObject.transform.localPosition = new Vector3(0,0,0);
			playerObject.SetActive(true);
			// The product id follows the shown character, e.g. "character_3".
			purchaseID.productId = "character_" + playerIndex.ToString("0");
	
			if (MainVars.charBuffer[playerIndex] || playerIndex < 2 || blockLevel <= MainVars.gameLevel)
			{
				purchaseTag.SetActive(false);
				keyList[3].gameObject.SetActive(true);
				keyList[4].gameObject.SetActive(false);
			}
				else
				{
					purchaseTag.SetActive(true);
					// The locked tag shows the required level, e.g. index 3 gives "LEVEL 20" in
					// English.
					purchaseText[0].text = MainVars.languageString("LEVEL", "NÍVEL", "NIVEL") + " " +  blockLevel.ToString("0");
					purchaseText[1].text = MainVars.languageString("NEEDED", "NECESSÁRIO", "NECESARIO");
					keyList[3].gameObject.SetActive(false);
					keyList[4].gameObject.SetActive(true);
				}

			if (effectAnim != null)
			{
				if (makeEffect) effectAnim.SetTrigger("Fire");
			}
		}
		
		private void unloadChar()
		{
			if (playerObject != null) Destroy(playerObject);
			playerObject = null;
		}
}

/*
 * A level selection button that opens its stored level through MainMenuControl, at most once per
 * instance.
 */
using UnityEngine;

[System.Serializable]
public class LevelButton : MonoBehaviour
{
	private int levelIndex;
	private MainMenuControl menuControl;
	private bool isClicked;
	
	public LevelButton()
	{
		levelIndex = 1;
	}
	
	public void buttonSelect()
	{
		if (!isClicked)
		{
			isClicked = true;
			menuControl.menuGameOpen(levelIndex);
		}
	}
	
	public void setButton(int lvl, MainMenuControl ctrMenu)
	{
		// Only levels up to MainVars.gameLevel are stored, and otherwise the defaults stay.
		if (lvl <= MainVars.gameLevel)
		{
			levelIndex = lvl;
			menuControl = ctrMenu;
		}
	}
}

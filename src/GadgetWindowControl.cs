/*
 * Shows the details of the current collectable gadget in an animated window. windowOpen plays the
 * "Open" trigger and fills the icon, description, price and package amount from
 * MainVars.collectItems at MainVars.gadgetIndex, and windowClose plays "Close". Update clears the
 * buttons' highlighted sprites on its first frame, and after an open it drops the restarted flag
 * once the "Window" child is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class GadgetWindowControl : MonoBehaviour
{
	//UI Elements
		public Animator windowAnim;
		public Text itemDescription;
		public Image itemIcon;
	
		public Text packageAmount;
		public Text itemAmount; //x amount, as 1x, 2x and so on

		public Button[] keyList;
		public EventSystem eventSystem;
		
	//Process
		private bool isInit = true;
		/// <summary>
		/// Guards open and close so each trigger fires only on a real state change, and a repeated
		/// windowOpen neither retriggers the animation nor reloads data.
		/// </summary>
		private bool windowStatus;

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
				if (transform.Find("Window").gameObject.activeSelf) restarted = false;
			}
	}

	public void windowOpen()
	{
		if (!windowStatus)
		{
			windowStatus = true;
			restarted = true;
			windowAnim.SetTrigger("Open");
			setData();
		}
	}

	public void windowClose()
	{
		if (windowStatus)
		{
			windowStatus = false;
			windowAnim.SetTrigger("Close");
		}
	}
	
		private void setData()
		{
			itemIcon.sprite = MainVars.collectItems[MainVars.gadgetIndex].getItemSprite();
			itemDescription.text = MainVars.collectItems[MainVars.gadgetIndex].getItemDescription();
			// The price value is shown with an "x" suffix, e.g. 5 shows "5x".
			itemAmount.text = MainVars.collectItems[MainVars.gadgetIndex].getDonutsPrice() + "x";
			packageAmount.text = MainVars.collectItems[MainVars.gadgetIndex].getPackageAmount() + "x";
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
}

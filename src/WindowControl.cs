/// <summary>
/// Drives an animated reward or purchase window for the main menu. windowOpen fills whichever
/// reward labels are assigned, using values from Rewards, and sets restarted. Update then waits
/// until the "Window" child is active, restarts the reward animation and re-enables the buttons.
/// purchaseStart and purchaseFail lock and unlock those same buttons around a purchase, and
/// setReward plays the reward animation. Optional references are null-checked, so one component can
/// serve windows that lack some labels.
/// </summary>
[System.Serializable]
public class WindowControl : UnityEngine.MonoBehaviour
{
	public UnityEngine.Animator windowAnim;

	public UnityEngine.Animator rewardAnim;

	public UnityEngine.UI.Text rewardDailyTime;

	public UnityEngine.UI.Text rewardDailyText;

	public UnityEngine.UI.Text rewardWeekText;

	public UnityEngine.UI.Text rewardWeekDonutsText;

	public UnityEngine.UI.Button[] keyList;

	public UnityEngine.UI.Image[] imageList;

	public UnityEngine.GameObject exitKey;

	public MainMenuControl menuControl;

	public UnityEngine.EventSystems.EventSystem eventSystem;

	private bool isInit;

	private bool windowStatus;

	private bool restarted;

	public WindowControl() : base()
	{
		this.isInit = true;
	}

	public virtual void Update()
	{
		if (this.isInit)
		{
			this.isInit = false;
			this.setKeys();
		}
		else
		{
			if (this.restarted)
			{
				if (this.transform.Find("Window").gameObject.activeSelf)
				{
					this.restarted = false;
					if (this.rewardAnim != null)
					{
						this.rewardAnim.SetTrigger("Restart");
					}
					// The buttons are re-enabled each time the window reopens, so buttons locked
					// by purchaseStart do not stay locked into the next opening.
					this.enableKeys(true);
				}
			}
		}
	}

	public virtual void windowOpen()
	{
		if (!this.windowStatus)
		{
			this.windowStatus = true;
			this.windowAnim.SetTrigger("Open");
			if (this.rewardDailyTime != null)
			{
				// The daily label shows the quantity followed by one of the three given wordings,
				// chosen by languageString.
				this.rewardDailyTime.text = ("" + Rewards.getDailyQty()) + " " + MainVars.languageString("LIVES IN:", "VIDAS EM:", "VIDAS EN:");
			}
			if (this.rewardDailyText != null)
			{
				this.rewardDailyText.text = ("" + Rewards.getDailyQty()) + "x";
			}
			if (this.rewardWeekText != null)
			{
				this.rewardWeekText.text = ("" + Rewards.getWeekQty()) + "x";
			}
			if (this.rewardWeekDonutsText != null)
			{
				this.rewardWeekDonutsText.text = ("" + Rewards.getWeekDonutsQty()) + "x";
			}
			this.restarted = true;
		}
	}

	public virtual void windowClose()
	{
		if (this.windowStatus)
		{
			this.windowStatus = false;
			this.windowAnim.SetTrigger("Close");
		}
	}

	public virtual void purchaseStart()
	{
		this.enableKeys(false);
	}

	public virtual void purchaseFail()
	{
		this.enableKeys(true);
	}

	private void enableKeys(bool keyStatus)
	{
		for (int i = 0; i < this.keyList.Length; i++)
		{
			this.keyList[i].interactable = keyStatus;
		}
	}

	/// <summary>
	/// Writes the sprite to every entry of imageList. With no list, or an empty one, it falls back
	/// to the "Image" under "Content".
	/// </summary>
	public virtual void setImage(UnityEngine.Sprite tImage)
	{
		if (this.imageList != null)
		{
			if (this.imageList.Length == 0)
			{
				this.transform.Find("Window").gameObject.transform.Find("Content").gameObject.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = tImage;
			}
			else
			{
				for (int i = 0; i < this.imageList.Length; i++)
				{
					this.imageList[i].sprite = tImage;
				}
			}
		}
		else
		{
			this.transform.Find("Window").gameObject.transform.Find("Content").gameObject.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = tImage;
		}
	}

	/// <summary>
	/// Finds the target by fixed child names, so renaming any node in that path makes the lookup
	/// fail.
	/// </summary>
	public virtual void setSmallImage(UnityEngine.Sprite tImage)
	{
		this.transform.Find("Window").gameObject.transform.Find("Content").gameObject.transform.Find("RewardImage").gameObject.transform.Find("Line (1)").gameObject.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = tImage;
	}

	public virtual void setReward()
	{
		if (this.rewardAnim != null)
		{
			this.rewardAnim.SetTrigger("Fire");
		}
	}

	/// <summary>
	/// Clears each button's highlighted sprite once, on the first Update, through a copy of the
	/// SpriteState struct.
	/// </summary>
	private void setKeys()
	{
		for (int i = 0; i < this.keyList.Length; i++)
		{
			UnityEngine.UI.SpriteState keyState = this.keyList[i].spriteState;
			keyState.highlightedSprite = null;
			this.keyList[i].spriteState = keyState;
		}
	}
}

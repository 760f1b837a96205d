/// <summary>
/// Store window. windowOpen fills whichever reward labels are assigned, using values from Rewards,
/// and sets restarted. Update waits until the "Window" child is active, then fires "Restart" on the
/// reward animation if one is set. The daily label uses fixed English text, and the buttons are
/// never locked or unlocked here. Open and close only act when the window's state changes.
/// </summary>
[System.Serializable]
public class WindowStore : UnityEngine.MonoBehaviour
{
	public UnityEngine.Animator windowAnim;

	public UnityEngine.Animator rewardAnim;

	public UnityEngine.UI.Text rewardDailyTime;

	public UnityEngine.UI.Text rewardDailyText;

	public UnityEngine.UI.Text rewardWeekText;

	public UnityEngine.UI.Text rewardWeekDonutsText;

	public UnityEngine.UI.Button[] keyList;

	public UnityEngine.EventSystems.EventSystem eventSystem;

	private bool isInit;

	private bool windowStatus;

	private bool restarted;

	public WindowStore() : base()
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
				// The quantity is followed by fixed English text, with no language choice.
				this.rewardDailyTime.text = ("" + Rewards.getDailyQty()) + " LIVES IN:";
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

	/// <summary>
	/// Writes to the "Image" under "Content", found by fixed child names, so a renamed node makes
	/// the lookup fail.
	/// </summary>
	public virtual void setImage(UnityEngine.Sprite tImage)
	{
		this.transform.Find("Window").gameObject.transform.Find("Content").gameObject.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = tImage;
	}

	public virtual void setSmallImage(UnityEngine.Sprite tImage)
	{
		this.transform.Find("Window").gameObject.transform.Find("Content").gameObject.transform.Find("RewardImage").gameObject.transform.Find("Line (1)").gameObject.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = tImage;
	}

	/// <summary>
	/// Plays "Fire" on the reward animation. A window without one ignores the call.
	/// </summary>
	public virtual void setReward()
	{
		if (this.rewardAnim != null)
		{
			this.rewardAnim.SetTrigger("Fire");
		}
	}

	/// <summary>
	/// Runs once, on the first Update, clearing each button's highlighted sprite through a copied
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

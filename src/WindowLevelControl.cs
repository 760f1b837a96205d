/// <summary>
/// Level-complete window. windowOpen fills lives, donuts, time and the player icon from MainVars,
/// works out how many stars to reveal, and records a better star count for the level. Update then
/// reveals the stars one by one. The reveal waits until the "Window" child is active, then waits 1
/// s before the first star and 0.2 s between the others.
/// </summary>
[System.Serializable]
public class WindowLevelControl : UnityEngine.MonoBehaviour
{
	public UnityEngine.Animator windowAnim;

	public UnityEngine.UI.Image playerIcon;

	public UnityEngine.UI.Text livesText;

	public UnityEngine.UI.Text donutsText;

	public UnityEngine.UI.Text timeText;

	public UnityEngine.GameObject star1;

	public UnityEngine.GameObject star2;

	public UnityEngine.GameObject star3;

	public UnityEngine.Animator star1anim;

	public UnityEngine.Animator star2anim;

	public UnityEngine.Animator star3anim;

	private bool isInit;

	private bool windowStatus;

	private float starTime;

	private int starQty;

	/// <summary>
	/// Reveal step, from 0 to 2. Each step shows its star only if starQty is high enough, and a
	/// step still runs even when its star stays hidden.
	/// </summary>
	private int starIndex;

	private bool restarted;

	public WindowLevelControl() : base()
	{
		this.isInit = true;
	}

	public virtual void Update()
	{
		if (this.isInit)
		{
			this.isInit = false;
		}
		else
		{
			if (this.restarted)
			{
				if (this.transform.Find("Window").gameObject.activeSelf)
				{
					this.restarted = false;
				}
			}
			else
			{
				if (this.starTime > 0f)
				{
					this.starTime -= UnityEngine.Time.deltaTime;
					if (this.starTime <= 0f)
					{
						if (this.starIndex == 0)
						{
							if (this.starQty > 0)
							{
								this.star1.SetActive(true);
								this.star1anim.SetTrigger("Fire");
							}
							this.starTime = 0.2f;
							this.starIndex++;
						}
						else
						{
							if (this.starIndex == 1)
							{
								if (this.starQty > 1)
								{
									this.star2.SetActive(true);
									this.star2anim.SetTrigger("Fire");
								}
								this.starTime = 0.2f;
								this.starIndex++;
							}
							else
							{
								if (this.starIndex == 2)
								{
									if (this.starQty > 2)
									{
										this.star3.SetActive(true);
										this.star3anim.SetTrigger("Fire");
									}
									// Setting the timer to 0 ends the reveal, so nothing runs
									// after the third step.
									this.starTime = 0f;
									this.starIndex++;
								}
							}
						}
					}
				}
			}
		}
	}

	public virtual void windowOpen()
	{
		if (!this.windowStatus)
		{
			// Uses the level before playerLevel, or lastLevel when that result is 0. levelBuffer
			// is indexed from zero, hence the levelNum - 1 below.
			int levelNum = MainVars.playerLevel - 1;
			if (levelNum == 0)
			{
				levelNum = MainVars.lastLevel;
			}
			this.windowStatus = true;
			this.restarted = true;
			this.windowAnim.SetTrigger("Open");
			this.starIndex = 0;
			this.star1.SetActive(false);
			this.star2.SetActive(false);
			this.star3.SetActive(false);
			// Stars to show are levelStars minus levelMaxStars, clamped to 0..3 further down. For
			// example, 5 - 1 = 4 shows 3 stars.
			this.starQty = MainVars.levelStars - MainVars.levelMaxStars;
			this.livesText.text = MainVars.playerLives.ToString("0");
			this.donutsText.text = MainVars.playerDonuts.ToString("0");
			this.timeText.text = this.stringTime(MainVars.levelTime);
			this.playerIcon.sprite = FileManager.spriteLoad("player" + MainVars.playerIndex.ToString("0"));
			if (this.starQty > 3)
			{
				this.starQty = 3;
			}
			if (this.starQty < 0)
			{
				this.starQty = 0;
			}
			if (this.starQty > 0)
			{
				this.starTime = 1f;
			}
			// Only a higher count is stored and saved, so the best result for the level is kept.
			if (MainVars.levelBuffer[levelNum - 1] < this.starQty)
			{
				MainVars.levelBuffer[levelNum - 1] = this.starQty;
				MainVars.dataSave(true);
			}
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
	/// Formats seconds as mm:ss and drops fractions. For example, 125.7 gives 2 minutes and
	/// floor(5.7) = 5 seconds, so the result is "02:05".
	/// </summary>
	private string stringTime(float tSecs)
	{
		float time = tSecs;
		float tMins = time / 60;
		float tMinutes = UnityEngine.Mathf.Floor(tMins);
		float tSeconds = UnityEngine.Mathf.Floor(time - tMinutes * 60);
		return ("" + tMinutes.ToString("00")) + ":" + tSeconds.ToString("00");
	}
}

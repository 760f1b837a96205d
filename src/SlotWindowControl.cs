/// <summary>
/// Runs a three-reel slot window. windowOpen resets the reels and starts them spinning. slotStop
/// picks the outcome and starts a timed stop sequence. Update scrolls the reels and advances that
/// sequence each frame, but only while the window is open and after the "Window" child has become
/// active. A win applies one reward to the shared MainVars state and then calls
/// sceneControl.gamePauseResume. Sound 0 plays during the spin, sounds 1 to 3 play as each reel
/// stops, and sound 4 plays on a win, so slotSound needs at least five entries.
/// </summary>
[System.Serializable]
public class SlotWindowControl : UnityEngine.MonoBehaviour
{
	public UnityEngine.Animator windowAnim;

	/// <summary>
	/// One moving strip per reel. Its anchored Y follows slotY while spinning and endPosition once
	/// stopped.
	/// </summary>
	public UnityEngine.RectTransform[] slotLine;

	public UnityEngine.Animator[] slotEffect;

	public UnityEngine.AudioSource[] slotSound;

	public UnityEngine.UI.Button slotButton;

	public UnityEngine.GameObject slotElectric;

	public SceneControl sceneControl;

	public UnityEngine.EventSystems.EventSystem eventSystem;

	private bool isInit;

	/// <summary>
	/// Fixed X of each reel strip, set in the constructor.
	/// </summary>
	private int[] slotX;

	private int[] slotY;

	private float[] slotSpeed;

	/// <summary>
	/// Symbol index 0 to 4 that each reel lands on. On a win all three hold the same index, and
	/// that index also selects the reward.
	/// </summary>
	private int[] endPosition;

	private bool[] stopped;

	private bool stopCommand;

	private float stopTime;

	/// <summary>
	/// Step of the stop sequence: 0 to 2 stop the reels in turn, 3 waits for the win effect, 4 pays
	/// out, and 5 or more does nothing.
	/// </summary>
	private int stopIndex;

	private bool isWinner;

	private bool restarted;

	private bool windowStatus;

	public SlotWindowControl() : base()
	{
		this.isInit = true;
		this.slotX = new int[]
		{
			-155,
			0,
			155
		};
		this.slotY = new int[3];
		this.slotSpeed = new float[3];
		this.endPosition = new int[3];
		this.stopped = new bool[3];
	}

	public virtual void Update()
	{
		// Number of stars given when a win lands on index 3.
		int starReward = 3;
		if (this.isInit)
		{
			this.isInit = false;
			this.setKeys();
		}
		else
		{
			if (this.restarted)
			{
				// While restarted is set, the spin is held back until the open animation has
				// activated the window.
				if (this.transform.Find("Window").gameObject.activeSelf)
				{
					this.restarted = false;
				}
			}
			else
			{
				if (this.windowStatus)
				{
					if (this.stopCommand)
					{
						this.stopTime -= UnityEngine.Time.deltaTime;
						if (this.stopTime <= 0f)
						{
							// stopTime stays at 0 after the payout, so on the next frame stopIndex
							// moves to 5. That ends the sequence without paying a second time.
							this.stopTime = 0f;
							if (this.stopIndex < 5)
							{
								if (this.stopIndex < 3)
								{
									this.stopped[this.stopIndex] = true;
									this.slotEffect[this.stopIndex].SetTrigger("Fire");
									// Reel i plays sound i+1. When the last reel stops, sound 0 is
									// stopped, and sound 4 plays if the spin was a win.
									if (this.slotSound[this.stopIndex + 1] != null)
									{
										this.slotSound[this.stopIndex + 1].Play();
									}
									if ((this.slotSound[0] != null) && this.stopIndex == 2)
									{
										this.slotSound[0].Stop();
									}
									if (((this.slotSound[4] != null) && this.stopIndex == 2) && this.isWinner)
									{
										this.slotSound[4].Play();
									}
								}
								this.stopIndex++;
								if (this.stopIndex < 3)
								{
									// A random gap of 0.2 to 0.5 s before the next reel stops.
									this.stopTime = UnityEngine.Random.Range(0.2f, 0.5f);
								}
								else
								{
									if (this.stopIndex == 3)
									{
										if (this.isWinner)
										{
											this.slotElectric.SetActive(true);
										}
										// Holds for 1 s after the last reel before paying out.
										this.stopTime = 1f;
									}
									else
									{
										if (this.stopIndex == 4)
										{
											if (this.isWinner)
											{
												// All reels share the winning index, so reel 0
												// decides the reward. 0 adds 60 to levelTime, 1 sets
												// health to 100, 2 adds 3 lives, 3 adds stars and 4
												// adds 3 donuts; lives and donuts are saved straight
												// away.
												int posA = this.endPosition[0];
												if (posA == 0)
												{
													MainVars.levelTime += 60;
													MainVars.scoreChange = true;
												}
												else
												{
													if (posA == 1)
													{
														MainVars.levelHealth = 100;
														MainVars.scoreChange = true;
													}
													else
													{
														if (posA == 2)
														{
															MainVars.playerLives += 3;
															MainVars.scoreChange = true;
															MainVars.dataSave(true);
														}
														else
														{
															if (posA == 3)
															{
																MainVars.starsAdd(starReward);
															}
															else
															{
																if (posA == 4)
																{
																	MainVars.playerDonuts += 3;
																	MainVars.scoreChange = true;
																	MainVars.dataSave(true);
																}
															}
														}
													}
												}
											}
											this.sceneControl.gamePauseResume();
										}
									}
								}
							}
						}
					}
					for (int i = 0; i < 3; i++)
					{
						if (this.stopped[i])
						{
							// A stopped reel is pinned to 32 + index*120, so indices 0 to 4 map to
							// 32, 152, 272, 392 and 512.
							this.slotLine[i].anchoredPosition = new UnityEngine.Vector3(this.slotX[i], 32 + this.endPosition[i] * 120, 0f);
						}
						else
						{
							// A moving reel drops by speed times frame time and wraps up by 600
							// once it falls below 32. For example, slotY 40 with deltaTime 0.02 at
							// speed 1500 gives 10, which wraps to 610. The cast truncates the
							// result to whole units.
							this.slotY[i] = (int)(this.slotY[i] - UnityEngine.Time.deltaTime * this.slotSpeed[i]);
							if (this.slotY[i] < 32)
							{
								this.slotY[i] = this.slotY[i] + 600;
							}
							this.slotLine[i].anchoredPosition = new UnityEngine.Vector3(this.slotX[i], this.slotY[i], 0f);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing if the window is already open. Each reel starts at one of 32, 152, 272 or 392,
	/// all at speed 1500. The method also re-enables the stop button and starts sound 0 at the
	/// current effect volume.
	/// </summary>
	public virtual void windowOpen()
	{
		if (!this.windowStatus)
		{
			this.windowStatus = true;
			this.restarted = true;
			this.windowAnim.SetTrigger("Open");
			this.slotElectric.SetActive(false);
			this.slotY[0] = 32 + (UnityEngine.Random.Range(0, 4) * 120);
			this.slotY[1] = 32 + (UnityEngine.Random.Range(0, 4) * 120);
			this.slotY[2] = 32 + (UnityEngine.Random.Range(0, 4) * 120);
			this.stopped[0] = false;
			this.stopped[1] = false;
			this.stopped[2] = false;
			this.slotSpeed[0] = 1500;
			this.slotSpeed[1] = 1500;
			this.slotSpeed[2] = 1500;
			this.stopIndex = 0;
			this.slotButton.interactable = true;
			this.stopCommand = false;
			for (int i = 0; i < 5; i++)
			{
				if (this.slotSound[i] != null)
				{
					this.slotSound[i].volume = MainVars.fxVolume;
				}
			}
			if (this.slotSound[0] != null)
			{
				this.slotSound[0].Play();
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
	/// Decides the result before any reel stops. Range(0, 1000) &gt; 300 is a win about 70% of the
	/// time. On a loss, each reel is redrawn until it differs from the reel before it, so three
	/// equal indices never appear. On a win, all reels get one reward index. Later checks that pass
	/// override earlier ones: low health, then no lives while gameLevel equals playerLevel, then
	/// under three stars, then fewer than 100 donuts. Index 0 is the default.
	/// </summary>
	public virtual void slotStop()
	{
		this.isWinner = (UnityEngine.Random.Range(0, 1000) > 300);
		for (int i = 0; i < 3; i++)
		{
			this.endPosition[i] = -1;
			if (i > 0)
			{
				while ((this.endPosition[i] == this.endPosition[i - 1]) || (this.endPosition[i] < 0))
				{
					this.endPosition[i] = UnityEngine.Random.Range(0, 5);
					if (this.endPosition[i] > 4)
					{
						this.endPosition[i] = 4;
					}
				}
			}
			else
			{
				this.endPosition[i] = UnityEngine.Random.Range(0, 5);
				if (this.endPosition[i] > 4)
				{
					this.endPosition[i] = 4;
				}
			}
		}
		if (this.isWinner)
		{
			int rValue = 0;
			if ((MainVars.levelHealth < 70) && (UnityEngine.Random.Range(0, 1000) > 400))
			{
				rValue = 1;
			}
			if ((MainVars.playerLives < 1) && (MainVars.gameLevel == MainVars.playerLevel))
			{
				if (UnityEngine.Random.Range(0, 1000) > 600)
				{
					rValue = 2;
				}
			}
			if (MainVars.levelStars < 3)
			{
				if (UnityEngine.Random.Range(0, 1000) > 200)
				{
					rValue = 3;
				}
			}
			if (MainVars.playerDonuts < 100)
			{
				if (UnityEngine.Random.Range(0, 1000) > 700)
				{
					rValue = 4;
				}
			}
			this.endPosition[0] = rValue;
			this.endPosition[1] = rValue;
			this.endPosition[2] = rValue;
		}
		// Making the button non-interactable stops it from calling slotStop again while the
		// sequence runs.
		this.slotButton.interactable = false;
		this.stopCommand = true;
		this.stopTime = UnityEngine.Random.Range(0.2f, 0.5f);
	}

	/// <summary>
	/// Puts the sprite into the "Item (3)" cell of each of the three reel objects, found by fixed
	/// child names.
	/// </summary>
	public virtual void setImage(UnityEngine.Sprite tImage)
	{
		this.transform.Find("Window").gameObject.transform.Find("SlotObjects").gameObject.transform.Find("Object (1)").gameObject.transform.Find("Item (3)").GetComponent<UnityEngine.UI.Image>().sprite = tImage;
		this.transform.Find("Window").gameObject.transform.Find("SlotObjects").gameObject.transform.Find("Object (2)").gameObject.transform.Find("Item (3)").GetComponent<UnityEngine.UI.Image>().sprite = tImage;
		this.transform.Find("Window").gameObject.transform.Find("SlotObjects").gameObject.transform.Find("Object (3)").gameObject.transform.Find("Item (3)").GetComponent<UnityEngine.UI.Image>().sprite = tImage;
	}

	/// <summary>
	/// SpriteState is a struct, so the copy is edited and then assigned back. This clears the
	/// button's highlighted sprite once, on the first Update.
	/// </summary>
	private void setKeys()
	{
		UnityEngine.UI.SpriteState keyState = this.slotButton.spriteState;
		keyState.highlightedSprite = null;
		this.slotButton.spriteState = keyState;
	}
}

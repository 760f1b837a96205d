/// <summary>
/// Confirmation window for the main menu. windowOpen stores a code and a message. Update waits
/// until the "Window" child is active and then shows the buttons that match that code. yesPressed
/// hands the stored code to menuControl.dataManager. Open and close only act when the state
/// changes, and the first Update clears the highlighted sprite of every button.
/// </summary>
[System.Serializable]
public class WarningWindowControl : UnityEngine.MonoBehaviour
{
	public UnityEngine.Animator windowAnim;

	public UnityEngine.UI.Text textWindow;

	public UnityEngine.UI.Button[] keyList;

	public MainMenuControl menuControl;

	public UnityEngine.EventSystems.EventSystem eventSystem;

	private bool isInit;

	private bool windowStatus;

	private bool restarted;

	/// <summary>
	/// Code given to windowOpen. It picks the button layout and is passed back unchanged on
	/// confirmation.
	/// </summary>
	private int returnCode;

	public WarningWindowControl() : base()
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
					// Codes 0 and 1 show keys 0 and 2, code 2 shows only key 1; other codes keep
					// the previous layout.
					if (this.returnCode == 0)
					{
						this.keyList[0].gameObject.SetActive(true);
						this.keyList[1].gameObject.SetActive(false);
						this.keyList[2].gameObject.SetActive(true);
					}
					else
					{
						if (this.returnCode == 1)
						{
							this.keyList[0].gameObject.SetActive(true);
							this.keyList[1].gameObject.SetActive(false);
							this.keyList[2].gameObject.SetActive(true);
						}
						else
						{
							if (this.returnCode == 2)
							{
								this.keyList[0].gameObject.SetActive(false);
								this.keyList[1].gameObject.SetActive(true);
								this.keyList[2].gameObject.SetActive(false);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A call made while the window is open is ignored, so the first code and text stay until
	/// windowClose.
	/// </summary>
	public virtual void windowOpen(int rCode, string rText)
	{
		if (!this.windowStatus)
		{
			this.windowStatus = true;
			this.windowAnim.SetTrigger("Open");
			this.textWindow.text = rText;
			this.returnCode = rCode;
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

	public virtual void yesPressed()
	{
		this.menuControl.dataManager(this.returnCode);
	}

	/// <summary>
	/// Edits a copy of each button's SpriteState struct and writes it back.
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

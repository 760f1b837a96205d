/// <summary>
/// Shows a tip text in an animated window. windowOpen sets the text and fires "Open" only when the
/// window is closed, and windowClose fires "Close" only when it is open, so repeated calls do not
/// retrigger the animator. Update only clears restarted once the "Window" child becomes active.
/// </summary>
[System.Serializable]
public class TipWindowControl : UnityEngine.MonoBehaviour
{
	public UnityEngine.Animator windowAnim;

	public UnityEngine.UI.Text textWindow;

	private bool isInit;

	private bool windowStatus;

	private bool restarted;

	public TipWindowControl() : base()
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
		}
	}

	public virtual void windowOpen(string tipText)
	{
		if (!this.windowStatus)
		{
			this.windowStatus = true;
			this.windowAnim.SetTrigger("Open");
			this.textWindow.text = tipText;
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
}

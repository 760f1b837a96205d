/*
 * Keeps the in-game header (level, health, donuts, stars, lives and time) in step with the shared
 * MainVars state. Update redraws only when MainVars.scoreChange is set or the paused or killed
 * state differs from the last redraw, and it clears scoreChange itself. setValues writes every
 * field, starts or stops the health, stars and time alarms, and fires a pop animation on each
 * value that changed since the previous redraw.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HeaderData : MonoBehaviour
{
	//Levels
		public BorderText levelText;
		public BorderText healthText;
		public RectTransform healthBar;
		public GameObject healthBarGreen;
		public GameObject healthBarYellow;
		public GameObject healthBarRed;
		public Animator healthAnimation;
		public AudioSource healthAudio;
	
	//Donuts
		public BorderText donutText;
	
	//Stars
		public BorderText starsText;
		public Animator starsAnimation;
	
	//Lives
		public BorderText livesText;
		public Image livesImage;
	
	//Time
		public BorderText timeText;
		public Animator timeAnimation;
		public AudioSource timeAudio;

	//Animations
		public Animator levelAnim;
		public Animator donutAnim;
		public Animator starsAnim;
		public Animator livesAnim;
		public Animator timeAnim;
		
	//Process
		private bool healthAlarming;
		private bool starsAlarming;
		private bool timeAlarming;
	
		/// <summary>
		/// Values from the previous redraw, which setValues compares against to decide which pop
		/// animations to fire.
		/// </summary>
		private int oldLevel;
		private int oldDonut;
		private int oldStars;
		private int oldLives;
		private float oldTime;
	
		private bool isPaused;
		private bool isKilled;
	
	public void Update()
	{
		if ((MainVars.scoreChange || MainVars.gameStopped != isPaused || MainVars.playerKilled != isKilled))
		{
			isPaused = MainVars.gameStopped;
			isKilled = MainVars.playerKilled;
			MainVars.scoreChange = false;
			setValues();
		}
	}
	
		private void setValues()
		{
			// The donut count shown is the stored donuts plus those collected in the current
			// level.
			var playerDonuts = MainVars.playerDonuts + MainVars.levelDonuts;
			// While the player is dead or the game is stopped, all alarms are stopped and none may
			// start.
			var noAlarm = (MainVars.playerKilled || MainVars.gameStopped);
			
				if (healthAudio != null) healthAudio.volume = MainVars.fxVolume;
				if (timeAudio != null) timeAudio.volume = MainVars.fxVolume;
				
			levelText.setText(MainVars.levelShow.ToString("0"));
			
			// Health is treated as a percentage: 75 gives a bar x scale of 0.75.
			healthBar.localScale = new Vector3((MainVars.levelHealth * 0.01f), 1, 1);
			healthText.setText(MainVars.levelHealth.ToString("0") + "%");
			// One colour bar is active at a time: above 50 green, above 10 up to 50 yellow, and 10
			// or below red.
			healthBarGreen.SetActive(MainVars.levelHealth > 50);
			healthBarYellow.SetActive(MainVars.levelHealth > 10 && MainVars.levelHealth <= 50);
			healthBarRed.SetActive(MainVars.levelHealth <= 10);
			
			// The health alarm starts at 10 or below and stops once health rises above 10 or
			// noAlarm holds.
			if (healthAlarming && (MainVars.levelHealth > 10 || noAlarm))
			{
				healthAlarming = false;
				if (healthAnimation != null) healthAnimation.SetTrigger("StopAlarm");
				if (healthAudio != null) healthAudio.Stop();
			}
				else if (!healthAlarming && MainVars.levelHealth <= 10 && !noAlarm)
				{
					healthAlarming = true;
					if (healthAnimation != null) healthAnimation.SetTrigger("StartAlarm");
					if (healthAudio != null) healthAudio.Play();
				}
			
			donutText.setText(playerDonuts.ToString("0"));
			
			starsText.setText(MainVars.levelStars.ToString("0") + "/" + MainVars.levelMaxStars.ToString("0"));
			
			// The stars alarm runs while the collected stars reach the level maximum, e.g. 3/3.
			if ((MainVars.levelStars >= MainVars.levelMaxStars && !starsAlarming && !noAlarm))
			{
				starsAlarming = true;
				if (starsAnimation != null) starsAnimation.SetTrigger("StartAlarm");
			}
				else if ((noAlarm || MainVars.levelStars < MainVars.levelMaxStars) && starsAlarming)
				{
					starsAlarming = false;
					if (starsAnimation != null) starsAnimation.SetTrigger("StopAlarm");
				}
			livesText.setText(MainVars.playerLives.ToString("0"));
			
			timeText.setText(stringTime(MainVars.levelTime));
			
			// The time alarm starts with 10 seconds or less remaining and stops above 10 or when
			// noAlarm holds.
			if (timeAlarming)
			{
				if (MainVars.levelTime > 10 || noAlarm)
				{
					timeAlarming = false;
					if (timeAnimation != null) timeAnimation.SetTrigger("StopAlarm");
					if (timeAudio != null) timeAudio.Stop();
				}
			}
				else if (!timeAlarming && MainVars.levelTime <= 10 && !noAlarm)
				{
					timeAlarming = true;
					if (timeAnimation != null) timeAnimation.SetTrigger("StartAlarm");
					if (timeAudio != null) timeAudio.Play();
				}
			// The lives icon is loaded once from "player" plus the selected player index, and that
			// sprite is kept afterwards.
			if (livesImage.sprite == null) livesImage.sprite = FileManager.spriteLoad("player" + MainVars.playerIndex.ToString("0"));
			
			//Animation check
			if (MainVars.dataCheck)
			{
				// When MainVars.dataCheck is false, the old values are only recorded and nothing
				// pops, so the first redraw does not animate every field; the flag is set true at
				// the end.
				if (oldLevel != MainVars.levelShow && levelAnim != null) levelAnim.SetTrigger("Fire");
				if (oldDonut != playerDonuts && donutAnim != null) donutAnim.SetTrigger("Fire");
				if (oldStars != MainVars.levelStars && starsAnim != null) starsAnim.SetTrigger("Fire");
				if (oldLives != MainVars.playerLives && livesAnim != null) livesAnim.SetTrigger("Fire");
				// Time pops only when it increases, not while it counts down.
				if (oldTime < MainVars.levelTime && timeAnim != null) timeAnim.SetTrigger("Fire");
			}
			
			//Prep for next action
			oldLevel = MainVars.levelShow;
			oldDonut = playerDonuts;
			oldStars = MainVars.levelStars;
			oldLives = MainVars.playerLives;
			oldTime = MainVars.levelTime;
			MainVars.dataCheck = true;
		}
		
		/// <summary>
		/// Formats seconds as mm:ss. For 125.7, minutes are floor(2.095) = 2 and seconds are
		/// floor(125.7 - 120) = 5, giving "02:05".
		/// </summary>
		private string stringTime(float tSecs)
		{
			var durationSeconds = tSecs;
			var minutesTime = durationSeconds / 60;
	
			var minutes = Mathf.Floor(minutesTime);
			var seconds = Mathf.Floor(durationSeconds - minutes * 60);
			
			var timeString = minutes.ToString("00") + ":" + seconds.ToString("00");
			
			return timeString;
		}
}

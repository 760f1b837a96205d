/*
 * Plays random idle animations on the "Character" child. The first Update finds its Animator,
 * fills six idle trigger names and plays one. Later frames count idleTime down, and each time it
 * reaches zero they pick a new delay and play another random idle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

[System.Serializable]
public class PlayerSelectControl : MonoBehaviour
{
	//Process
		private bool isInit = true;
		private float idleTime = 3; //3 Seconds
	
		private List<string> idleList = new List<string>();
		private Animator playerAnim;

	public void Start()
	{	
	}

	public void Update()
	{	
		if(isInit)
		{		
			isInit = false;
			playerAnim = transform.Find("Character").GetComponent<Animator>();
			idleList.Add("Idle1");
			idleList.Add("Idle2");
			idleList.Add("Idle3");
			idleList.Add("Idle4");
			idleList.Add("Idle5");
			idleList.Add("Idle6");
			
			setIdle();
		}
			else if (idleTime > 0)
			{
				idleTime -= Time.deltaTime;
				
				if (idleTime <= 0)
				{
					// The integer overload excludes the maximum, so the next delay is 4 to 9 whole
					// seconds.
					idleTime = Random.Range(4, 10);
					setIdle();
				}
			}
	}
	
		private void setIdle()
		{
			var randomIdle = Random.Range(0, idleList.Count);
			// Keeps the chosen index within the list's last position.
			if (randomIdle > idleList.Count - 1) randomIdle = idleList.Count - 1;
			setAnimation(idleList[randomIdle]);
		}
	
		private void setAnimation(string animCommand) //Idle1, Idle2, Idle3, Idle4, Idle5, Idle6
		{
			playerAnim.SetTrigger(animCommand);
		}
}

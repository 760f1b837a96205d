/*
 * Drives one grid object in a falling-block scene: it keeps the object's cell, a fractional offset
 * within that cell and a motion status, and each Update eases the offset back to zero at a speed
 * chosen by the status before calling checkPosition to pick the next move. objectStart must run
 * first; until it does, started stays false and Update and several queries do nothing or return
 * false. Moves are written at once into the shared MainVars.sceneBuffer grid (openCell on the old
 * cell, objectIndex into the new one), so neighbours see the new layout while the sprite is still
 * animating. Gravity objects fall, slide diagonally off other objects and can be pushed sideways
 * through canMove; enemies instead step by the chase or escape routine chosen by
 * MainVars.playerIsPower.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class objectControl : MonoBehaviour {
public	int		objectIndex;
public	int		objectFunction;
public	int		objectParameter;
public	bool	upperRetention;
public	bool	canBeKilled;
public	bool	verticalPass		= true;
public	bool	horizontalPass		= true;
public	bool	playerCanMove;
public	bool	rotateWhenMove;
public	bool	applyGravity		= true;
public	bool	isKiller;
public	bool	isShakeable;
public	bool	isEnemy;
/// <summary>
/// -1 means the object cannot transform: checkTransform and canTransform require a value of 0 or
/// more, and getPosition packs it into z.
/// </summary>
public	int		objectTransform		= -1;
public	Animator	emergeAnim;
public	bool	isActive;
/// <summary>
/// -1 keeps the object always active; otherwise it indexes MainVars.collectItems, and the object
/// starts active only when that item's quantity is above zero.
/// </summary>
public	int		storeIndex			= -1;
public	AudioSource	moveSound;
public	AudioSource	bounceSound;

bool	started;
Animator objectAnim;
/// <summary>
/// Grid cell, held as float; the sceneBuffer index is cellY * sceneX + cellX, so cell (3,2) with
/// sceneX 10 is index 23.
/// </summary>
float	objectCellX;
float	objectCellY;
/// <summary>
/// Offset in cells from the logical cell to the drawn position. A move writes the new cell at once
/// and sets the offset to +1 or -1 so the sprite still shows at the old spot; Update then eases it
/// back to 0.
/// </summary>
float	objectPosX;
float	objectPosY;
/// <summary>
/// 0 at rest, 1 and 2 pushed left and right, 3 falling, 4 and 5 sliding down-left and down-right, 6
/// to 9 enemy stepping left, right, down and up.
/// </summary>
int		objectStatus;
/// <summary>
/// Progress from 0 to 1 along the quarter-circle of a diagonal slide (statuses 4 and 5).
/// </summary>
float	linearCurve;
float	timeToKill;
Transform	parentTransform;
bool	setKill;
/// <summary>
/// Seconds left before the move sound is stopped; each push resets it to 0.8, so the sound keeps
/// playing while pushes keep coming.
/// </summary>
float	moveSoundCounter;

/// <summary>
/// Eases the offset toward zero according to objectStatus and calls checkPosition once the object
/// reaches its cell.
/// </summary>
public void Update (){
	// The sound countdown runs before the pause checks, so a move sound is still stopped while the
	// game is stopped.
	if (moveSoundCounter > 0 && moveSound != null && started)
	{
		moveSoundCounter -= Time.deltaTime;
		if (moveSoundCounter <= 0)
		{
			moveSoundCounter = 0;
			if (moveSound.isPlaying)
				{
				moveSound.Stop();
				}
		}
	}
	if (MainVars.gameStopped)
		return;

	// Frames of half a second or more are skipped, so a long hitch cannot carry the offset across
	// a whole cell in one step.
	if (Time.deltaTime >= 0.5f)
		return;
	if (!started)
		return;

	// Objects with neither gravity nor enemy behaviour never move by themselves.
	if (!applyGravity && !isEnemy)
		return;

	switch (objectStatus)
	{
	// At rest the object re-checks its surroundings every frame, so it starts falling as soon as
	// the cell below opens.
	case 0:
		if (started)
			checkPosition(true);
		break;
	// Pushed left: the offset starts at +1 and shrinks at half the player speed, e.g. playerSpeed
	// 4 gives 2 cells per second, so the push takes 0.5 s. The -0.5 clamp limits overshoot, and
	// reaching 0 hands control to checkPosition, which resets status and offset.
	case 1:
		objectPosX -= Time.deltaTime * (MainVars.playerSpeed * 0.5f);
		if (objectPosX < -0.5f)
			objectPosX = -0.5f;
		objectSetPosition();
		if (objectPosX <= 0 && started)
			checkPosition(true);
		break;
	// Mirror of case 1 for a push to the right, with the offset starting at -1.
	case 2:
		objectPosX += Time.deltaTime * (MainVars.playerSpeed * 0.5f);
		if (objectPosX > 0.5f)
			objectPosX = 0.5f;
		objectSetPosition();
		if (objectPosX >= 0 && started)
			checkPosition(true);
		break;
	// Falling: the offset starts at -1 and rises at playerFallSpeed; at 0 checkPosition may chain
	// straight into another fall from the new cell.
	case 3:
		objectPosY += Time.deltaTime * MainVars.playerFallSpeed;
		if (objectPosY > 0.5f)
			objectPosY = 0.5f;
		objectSetPosition();
		if (objectPosY >= 0 )
			checkPosition(true);
		break;
	// Progress rises at half the fall speed, so a slide takes 2 / playerFallSpeed seconds; calcAng
	// turns it into an arc offset.
	case 4:
		linearCurve += Time.deltaTime * (MainVars.playerFallSpeed * 0.5f);
		if (linearCurve > 1)
			linearCurve = 1;
		calcAng(true);
		objectSetPosition();
		if (linearCurve >= 1 && started)
			checkPosition(true);
		break;
	case 5:
		linearCurve += Time.deltaTime * (MainVars.playerFallSpeed * 0.5f);
		if (linearCurve > 1)
			linearCurve = 1;
		calcAng(false);
		objectSetPosition();
		if (linearCurve >= 1 && started)
			checkPosition(true);
		break;
	// Enemy steps 6 to 9 all move at enemySpeed, each easing from its starting offset of one cell
	// back to 0.
	case 6:
		objectPosX -= Time.deltaTime * MainVars.enemySpeed;
		if (objectPosX < -0.5f)
			objectPosX = -0.5f;
		objectSetPosition();
		if (objectPosX <= 0 && started)
			checkPosition(true);
		break;
	case 7:
		objectPosX += Time.deltaTime * MainVars.enemySpeed;
		if (objectPosX > 0.5f)
			objectPosX = 0.5f;
		objectSetPosition();
		if (objectPosX >= 0 && started)
			checkPosition(true);
		break;
	case 8:
		objectPosY += Time.deltaTime * MainVars.enemySpeed;
		if (objectPosY > 0.5f)
			objectPosY = 0.5f;
		objectSetPosition();
		if (objectPosY >= 0 && started)
			checkPosition(true);
		break;
	case 9:
		objectPosY -= Time.deltaTime * MainVars.enemySpeed;
		if (objectPosY < -0.5f)
			objectPosY = -0.5f;
		objectSetPosition();
		if (objectPosY <= 0 && started)
			checkPosition(true);
		break;
	}
}

/// <summary>
/// Binds the object to a cell, taking the animator from the child named Character for enemies and
/// MainSprite otherwise. The cell is registered in sceneBuffer before positioning, and started is
/// set last so Update and the queries stay idle until everything else is ready.
/// </summary>
public void objectStart (int objIndex, int objParameter, int posX, int posY, bool emergeAnimation, Transform pTransform){
	if (isEnemy)
		objectAnim = transform.Find("Character").GetComponent<Animator>();
	else
		objectAnim = transform.Find("MainSprite").GetComponent<Animator>();
	objectIndex = objIndex;
	objectParameter = objParameter;
	parentTransform = pTransform;
	objectCellX = posX;
	objectCellY = posY;
	objectPosX = 0;
	objectPosY = 0;
	MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectIndex = objectIndex;
	objectSetPosition();
	if (emergeAnimation && emergeAnim != null)
		emergeAnim.SetTrigger("Power");
	if (storeIndex < 0)
		setActive();
	else
	{
		if (MainVars.collectItems[storeIndex].itemQuantity > 0)
			setActive();
		else
			setInactive();
	}
	// Inspector volumes are scaled by the global effect volume, e.g. 0.8 with fxVolume 0.5 plays
	// at 0.4.
	if (moveSound != null)
		moveSound.volume = moveSound.volume * MainVars.fxVolume;
	if (bounceSound != null)
		bounceSound.volume = bounceSound.volume * MainVars.fxVolume;
	started = true;
}

/// <summary>
/// Only store-linked objects (storeIndex 0 or more) change visibly: setActive shows the glow and
/// magic children at full colour, setInactive hides them and greys the sprite to half brightness.
/// </summary>
public void setActive (){
	isActive = true;
	if (storeIndex >= 0)
	{
		transform.Find("glow").gameObject.SetActive(true);
		transform.Find("magic").gameObject.SetActive(true);
		transform.Find("object").transform.Find("Sprite").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
	}
}

public void setInactive (){
	isActive = false;
	if (storeIndex >= 0)
	{
		transform.Find("glow").gameObject.SetActive(false);
		transform.Find("magic").gameObject.SetActive(false);
		transform.Find("object").transform.Find("Sprite").GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,1f);
	}
}

/// <summary>
/// True only when this resting, function-0, transformable object has objects in both the left and
/// right cells and each passes canTransform with this object's parameter; an empty neighbour cell
/// or any mismatch gives false.
/// </summary>
public bool checkTransform (){
	bool	returnResult = false;

	if (started && objectFunction == 0 && objectTransform >= 0 && objectStatus == 0)
	{
		int oCell = (int)(objectCellY * MainVars.sceneX + objectCellX);
		returnResult = true;
		for (int a = -1 ; a <= 1 ; a++)
		{
			if (a != 0)
			{
				if (MainVars.sceneBuffer[oCell + a].objectIndex >= 0)
				{
					if (!MainVars.objectBuffer[MainVars.sceneBuffer[oCell + a].objectIndex].objectControl.canTransform(objectParameter))
					{
						returnResult = false;
						break;
					}
				}
				else
					returnResult = false;
			}
		}
	}

	return returnResult;
}

/// <summary>
/// Each condition is tested only if the previous held; the parameters must match, e.g. tParameter 2
/// against objectParameter 3 gives false.
/// </summary>
public bool canTransform (int tParameter){
	bool returnResult = started;

	if (returnResult)
		returnResult = objectFunction == 0;
	if (returnResult)
		returnResult = objectTransform >= 0;
	if (returnResult)
		returnResult = objectStatus == 0;
	if (returnResult)
		returnResult = objectParameter == tParameter;

	return returnResult;
}

public Vector3 getPosition (){
	Vector3			oPosition = new Vector3(objectCellX,objectCellY,objectTransform);
	return oPosition;
}

/// <summary>
/// True for a started object of the given function inside the inclusive square around the centre;
/// radius 1 at (5,5) accepts x 4 to 6 and y 4 to 6.
/// </summary>
public bool isInRange (int objFunction, int centerX, int centerY, int radius){
	bool	returnResult = started;

	if (returnResult)
		returnResult = objectFunction == objFunction;
	if (returnResult)
		returnResult = objectCellX >= centerX - radius;
	if (returnResult)
		returnResult = objectCellX <= centerX + radius;
	if (returnResult)
		returnResult = objectCellY >= centerY - radius;
	if (returnResult)
		returnResult = objectCellY <= centerY + radius;

	return returnResult;
}

public void objectShake (){
	if (objectAnim != null && started)
		objectAnim.SetTrigger("Shake");
}

/// <summary>
/// Clearing started first stops Update and makes a second call do nothing; the cell is freed at
/// once so others can move in. The wait uses real time, so it passes even with Time.timeScale at
/// zero, letting the Kill animation play before the object is deactivated.
/// </summary>
public IEnumerator objectKill (){
	if (started)
	{
		started = false;
		MainVars.openCell((int)objectCellX, (int)objectCellY);
		if (objectAnim != null)
		{
			objectAnim.SetTrigger("Kill");
			yield return new WaitForSecondsRealtime(0.75f);
		}
		gameObject.SetActive(false);
	}
}

/// <summary>
/// With processPush false it only answers whether a push by moveDir would succeed; with true it
/// first lets gravity act through checkPosition(false), which keeps the status, then carries out
/// the push. Pushes need status below 3 and a type-0 target cell that is empty or holds a
/// function-10 object; in that last case this object is killed instead of moving.
/// </summary>
public bool canMove (int moveDir, bool processPush){
	bool returnResult = false;

	if (processPush)
		checkPosition(false);

	if (playerCanMove && moveDir != 0 && objectStatus < 3)
	{
		int rCell = (int)(objectCellY * MainVars.sceneX + (objectCellX + moveDir));
		if (MainVars.sceneBuffer[rCell].objectType == 0)
		{
			bool moveOk = false;
			bool moveResult = false;
			if (MainVars.sceneBuffer[rCell].objectIndex < 0)
				moveOk = true;
			else
				if (MainVars.objectBuffer[MainVars.sceneBuffer[rCell].objectIndex].objectControl.objectFunction == 10)
				{
					moveOk = true;
					moveResult = true;
				}
			
			if (moveOk)
			{
				returnResult = true;
				if (processPush)
				{
					if (moveResult)
						StartCoroutine(objectKill());
					else
					{
						// Leaving the offset at +1 after stepping left, or -1 after stepping
						// right, keeps the sprite where it was; Update then slides it into the new
						// cell.
						MainVars.openCell((int)objectCellX, (int)objectCellY);
						objectCellX += moveDir;
						MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectIndex = objectIndex;
						if (objectAnim != null && started)
							objectAnim.SetTrigger("Shake");
						if (moveDir < 0)
						{
							objectPosX ++;
							objectStatus = 1;
						}
						else
						{
							objectPosX --;
							objectStatus = 2;
						}
						if (moveSound != null)
						{
							if (!moveSound.isPlaying)
								moveSound.Play();
							moveSoundCounter = 0.8f;
						}
					}
				}
			}
		}
	}

	return returnResult;
}

/// <summary>
/// For gravity objects the order is fall, then slide down-left, then down-right; a slide needs a
/// non-retaining object below and both the side cell and the cell under it to be empty type-0
/// cells. statusReset true comes from Update at the end of a move; canMove passes false so a
/// pending push status survives. Enemies take a step from escapeAIMove or detectAIMove instead.
/// </summary>
void checkPosition (bool statusReset){
	// The status before this check; the shake and sound logic below compare against it.
	int objStatus = objectStatus;

	if (applyGravity)
		{
		if (statusReset)
			objectStatus = 0;

		// canKill also applies landing effects to the cell below, so it runs before the slide
		// tests.
		if (canKill(objStatus))
			{
			MainVars.openCell((int)objectCellX, (int)objectCellY);
			objectPosX = 0;
			// Moving one row down while setting the offset to -1 keeps the sprite still; case 3 of
			// Update then animates the drop.
			objectPosY -= 1;
			objectCellY ++;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectIndex = objectIndex;
			objectStatus = 3;
			}
		else
		if (getRetentionObject() && MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + (objectCellX - 1))].objectType == 0 && MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + (objectCellX - 1))].objectIndex < 0 && MainVars.sceneBuffer[(int)((objectCellY + 1) * MainVars.sceneX + (objectCellX - 1))].objectType == 0 && MainVars.sceneBuffer[(int)((objectCellY + 1) * MainVars.sceneX + (objectCellX - 1))].objectIndex < 0)
			{
			MainVars.openCell((int)objectCellX, (int)objectCellY);
			// The offsets (+1, -1) match calcAng at progress 0, so the arc starts exactly at the
			// old position.
			objectPosX += 1;
			objectPosY -= 1;
			objectCellX --;
			objectCellY ++;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectIndex = objectIndex;
			linearCurve = 0;
			objectStatus = 4;
			}
		else
		if (getRetentionObject() && MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + (objectCellX + 1))].objectType == 0 && MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + (objectCellX + 1))].objectIndex < 0 && MainVars.sceneBuffer[(int)((objectCellY + 1) * MainVars.sceneX + (objectCellX + 1))].objectType == 0 && MainVars.sceneBuffer[(int)((objectCellY + 1) * MainVars.sceneX + (objectCellX + 1))].objectIndex < 0)
			{
			MainVars.openCell((int)objectCellX, (int)objectCellY);
			objectPosX -= 1;
			objectPosY -= 1;
			objectCellX ++;
			objectCellY ++;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectIndex = objectIndex;
			linearCurve = 0;
			objectStatus = 5;
			}

		// Effects run only when the status changed; a resting object that stays put does nothing
		// here each frame.
		if (objStatus != objectStatus)
			{
			// A function-0 object coming to rest raises MainVars.collectRows.
			if (objectStatus == 0 && objectFunction == 0)
				MainVars.collectRows = true;

			if (objectAnim != null)
				{
				if (statusReset && started)
					{
					// Neighbours shake when a fall or slide ends or starts, or a push ends. The
					// struck cell is the one below by default; after a down-left slide or a right
					// push it is the cell to the right, after a down-right slide or a left push
					// the one to the left.
					if (objectStatus > 2 || objStatus > 2 || ((objStatus == 1 || objStatus == 2) && objectStatus == 0))
						{
						int shakeCell = (int)((objectCellY + 1) * MainVars.sceneX + objectCellX);
						if (objectStatus == 4 || (objStatus == 2 && objectStatus == 0))
							shakeCell = (int)(objectCellY * MainVars.sceneX + (objectCellX + 1));
						if (objectStatus == 5 || (objStatus == 1 && objectStatus == 0))
							shakeCell = (int)(objectCellY * MainVars.sceneX + (objectCellX - 1));
						if (MainVars.sceneBuffer[shakeCell].objectIndex >= 0)
							if (MainVars.objectBuffer[MainVars.sceneBuffer[shakeCell].objectIndex].objectControl.isShakeable)
								MainVars.objectBuffer[MainVars.sceneBuffer[shakeCell].objectIndex].objectControl.objectShake();
						}
					objectAnim.SetTrigger("Shake");
					}
				}

			if (objectStatus == 0)
				{
				objectPosX = 0;
				objectPosY = 0;
				}

			// The bounce plays when a fall, slide or enemy step (status above 2) gives way to
			// another state.
			if (objStatus > 2 && bounceSound != null)
				bounceSound.Play();
			objectSetPosition();
			}
		}
	else
	if (isEnemy)
		{
		// Enemies tag their cell objectType 5 where they stand idle and where they step; openCell
		// on the old cell runs before the new cell is tagged.
		int	moveAI = 0;

		if (MainVars.playerIsPower)
			moveAI = escapeAIMove();
		else
			moveAI = detectAIMove();

		switch (moveAI)
		{
		// No free cell: the enemy snaps to its cell and switches to Idle if it was moving.
		case 0 :
			objectPosX = 0;
			objectPosY = 0;
			if (objectStatus != 0 && objectAnim != null)
				objectAnim.SetTrigger("Idle");
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectType = 5;
			objectStatus = 0;
				break;
		case 6 :
			MainVars.openCell((int)objectCellX, (int)objectCellY);
			objectPosX += 1;
			objectPosY = 0;
			objectCellX --;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectType = 5;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectIndex = objectIndex;
			if (objectAnim != null)
				objectAnim.SetTrigger("Jump");
			objectStatus = 6;
				break;
		case 7 :
			MainVars.openCell((int)objectCellX, (int)objectCellY);
			objectPosX -= 1;
			objectPosY = 0;
			objectCellX ++;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectType = 5;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectIndex = objectIndex;
			if (objectAnim != null)
				objectAnim.SetTrigger("Jump");
			objectStatus = 7;
				break;
		case 8 :
			MainVars.openCell((int)objectCellX, (int)objectCellY);
			objectPosX = 0;
			objectPosY -= 1;
			objectCellY ++;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectType = 5;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectIndex = objectIndex;
			if (objectAnim != null)
				objectAnim.SetTrigger("Jump");
			objectStatus = 8;
				break;
		case 9 :
			MainVars.openCell((int)objectCellX, (int)objectCellY);
			objectPosX = 0;
			objectPosY += 1;
			objectCellY --;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectType = 5;
			MainVars.sceneBuffer[(int)(objectCellY * MainVars.sceneX + objectCellX)].objectIndex = objectIndex;
			if (objectAnim != null)
				objectAnim.SetTrigger("Jump");
			objectStatus = 9;
				break;
			}
		}
	}

void objectSetPosition (){
	// World x grows with the column and world y falls as the row grows; rotateWhenMove spins one
	// full turn per cell of horizontal offset, so an offset of 0.25 gives -90 degrees.
	transform.position = new Vector3((objectCellX + objectPosX) * MainVars.cellDrift, 0 - (objectCellY + objectPosY) * MainVars.cellDrift, 0);
	if (rotateWhenMove)
		transform.eulerAngles = new Vector3(0, 0, 0 - objectPosX * 360);
	}

/// <summary>
/// Maps progress t to the offset (1 - sin 90t, -cos 90t) in degrees, with x mirrored for a right
/// slide: t 0 gives (1, -1), t 0.5 about (0.29, -0.71), t 1 gives (0, 0), a quarter circle ending
/// in the new cell.
/// </summary>
void calcAng (bool isLeft){
	float angle = linearCurve * 90;
	float distX = Mathf.Cos((angle - 90) * Mathf.Deg2Rad) * 1;
	float distY = Mathf.Sin((angle - 90) * Mathf.Deg2Rad) * 1;
	objectPosX = 1 - distX;
	if (!isLeft)
		objectPosX *= -1;
	objectPosY = distY;
}

/// <summary>
/// True when the cell below is type 0 and holds an object whose upperRetention is false; that is
/// what lets this object slide off sideways.
/// </summary>
bool getRetentionObject(){
	bool	returnResult = false;

	if (MainVars.sceneBuffer[(int)((objectCellY + 1) * MainVars.sceneX + objectCellX)].objectType == 0 && MainVars.sceneBuffer[(int)((objectCellY + 1) * MainVars.sceneX + objectCellX)].objectIndex >= 0 && !MainVars.objectBuffer[MainVars.sceneBuffer[(int)((objectCellY + 1) * MainVars.sceneX + objectCellX)].objectIndex].objectControl.upperRetention)
		returnResult = true;

	return returnResult;
}

/// <summary>
/// True when the object should drop into the cell below: always when it is an empty type-0 cell,
/// and, for an object that was moving, into a type-3 cell while the listed MainVars flags allow,
/// which also sets playerKilled. A moving object turns a type-5 occupant into a random Donut
/// object, and after a fall or slide can set exitGameCode 4 on a function-12 object or kill a
/// canBeKilled one; an isKiller object below kills this one.
/// </summary>
bool canKill (int objStatus){
	int		checkCell = (int)((objectCellY + 1) * MainVars.sceneX + objectCellX);
	int		checkType = MainVars.sceneBuffer[checkCell].objectType;
	int		checkIndex = MainVars.sceneBuffer[checkCell].objectIndex;
	bool	returnResult = (checkType == 0 && checkIndex < 0);

	if (!returnResult && objStatus > 0)
	{
		if (checkType == 3 && MainVars.canKillMe && !MainVars.playerIsPower && !MainVars.playerKilled && !MainVars.playerProtected)
		{
			returnResult = true;
			MainVars.playerKilled = true;
		}
		if (checkType == 5 && checkIndex >= 0)
		{
			// The integer form of Random.Range excludes its upper bound, so donutIndex is already 0 to 2;
			// the clamp only guards that range.
			int donutIndex = UnityEngine.Random.Range(0,3);
			if (donutIndex > 2)
				donutIndex = 2;
			MainVars.objectBuffer[MainVars.sceneBuffer[checkCell].objectIndex].changeObject(checkIndex,FileManager.objectLoad("Donut" + donutIndex.ToString("0")),0,(int)objectCellX,(int)(objectCellY + 1),parentTransform);
			MainVars.objectBuffer[MainVars.sceneBuffer[checkCell].objectIndex].objectControl.objectShake();
		}
		if (checkIndex >= 0)
		{
			if (checkType == 0)
			{
				if (MainVars.objectBuffer[checkIndex].objectControl.objectFunction == 12 && objStatus != 1 && objStatus != 2)
					MainVars.exitGameCode = 4;
//	Removable Object
				if (MainVars.objectBuffer[checkIndex].objectControl.canBeKilled && objStatus != 1 && objStatus != 2)
					StartCoroutine(MainVars.objectBuffer[checkIndex].objectControl.objectKill());
			}
			if (MainVars.objectBuffer[checkIndex].objectControl.isKiller && started)
				StartCoroutine(objectKill());
		}
	}

	return returnResult;
}

/// <summary>
/// Chooses a step toward the player from truncated distances: the current direction first if the
/// player lies that way, then the other axis toward the player, then any free cell with reversing
/// last; 0 means no move. E.g. stepping left with the left cell blocked and the player two rows up
/// returns 9 if the cell above is free.
/// </summary>
int detectAIMove (){
	int		returnResult = 0;
	int		distX = (int)(MainVars.playerX - objectCellX);
	int		distY = (int)(MainVars.playerY - objectCellY);

	setKill = false;
	switch (objectStatus)
	{
	case 0 :
			if (distX < 0 && freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
				if (distX > 0 && freeAICell((int)(objectCellX + 1),(int)objectCellY))
					returnResult = 7;
				else
				if (distY > 0 && freeAICell((int)objectCellX,(int)(objectCellY + 1)))
					returnResult = 8;
				else
				if (distY < 0 && freeAICell((int)objectCellX,(int)(objectCellY - 1)))
					returnResult = 9;
			else
				if (freeAICell((int)(objectCellX - 1),(int)objectCellY))
					returnResult = 6;
				else
				if (freeAICell((int)(objectCellX + 1),(int)objectCellY))
					returnResult = 7;
				else
				if (freeAICell((int)objectCellX,(int)(objectCellY + 1)))
					returnResult = 8;
				else
				if (freeAICell((int)objectCellX,(int)(objectCellY - 1)))
					returnResult = 9;
		break;
	case 6 :
			if (distX < 0 && freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (distY > 0 && freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (distY < 0 && freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
		break;
	case 7 :
			if (distX > 0 && freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (distY > 0 && freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (distY < 0 && freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
		break;
	case 8 :
			if (distY > 0 && freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (distX < 0 && freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (distX > 0 && freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
		break;
	case 9 :
			if (distY < 0 && freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (distX < 0 && freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (distX > 0 && freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
		break;
	}

	// setKill holds the test of the last cell freeAICell examined, so playerKilled is set only
	// when that cell qualified.
	if (setKill)
		MainVars.playerKilled = true;

	return returnResult;
}

/// <summary>
/// Same preference order as detectAIMove with every distance test flipped, so the first choice
/// leads away from the player.
/// </summary>
int escapeAIMove (){
	int		returnResult = 0;
	int		distX = (int)(MainVars.playerX - objectCellX);
	int		distY = (int)(MainVars.playerY - objectCellY);

	setKill = false;
	switch (objectStatus)
	{
	case 0 :
			if (distX > 0 && freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
				if (distX < 0 && freeAICell((int)(objectCellX + 1),(int)objectCellY))
					returnResult = 7;
				else
				if (distY < 0 && freeAICell((int)objectCellX,(int)(objectCellY + 1)))
					returnResult = 8;
				else
				if (distY > 0 && freeAICell((int)objectCellX,(int)(objectCellY - 1)))
					returnResult = 9;
			else
				if (freeAICell((int)(objectCellX - 1),(int)objectCellY))
					returnResult = 6;
				else
				if (freeAICell((int)(objectCellX + 1),(int)objectCellY))
					returnResult = 7;
				else
				if (freeAICell((int)objectCellX,(int)(objectCellY + 1)))
					returnResult = 8;
				else
				if (freeAICell((int)objectCellX,(int)(objectCellY - 1)))
					returnResult = 9;
		break;
	case 6 :
			if (distX > 0 && freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (distY < 0 && freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (distY > 0 && freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
		break;
	case 7 :
			if (distX < 0 && freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (distY < 0 && freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (distY > 0 && freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
		break;
	case 8 :
			if (distY < 0 && freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (distX > 0 && freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (distX < 0 && freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
			else
			if (freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
		break;
	case 9 :
			if (distY > 0 && freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (distX > 0 && freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (distX < 0 && freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY - 1)))
				returnResult = 9;
			else
			if (freeAICell((int)(objectCellX - 1),(int)objectCellY))
				returnResult = 6;
			else
			if (freeAICell((int)(objectCellX + 1),(int)objectCellY))
				returnResult = 7;
			else
			if (freeAICell((int)objectCellX,(int)(objectCellY + 1)))
				returnResult = 8;
		break;
	}

	return returnResult;
}

/// <summary>
/// A cell can be entered when it is an empty type-0 cell, or a type-3 cell while canKillMe is true
/// and playerIsPower, playerProtected and playerKilled are false; setKill records only the type-3
/// half.
/// </summary>
bool freeAICell (int cX, int cY){
	int		rCell = (int)(cY * MainVars.sceneX + cX);
	setKill = (MainVars.sceneBuffer[rCell].objectType == 3 && !MainVars.playerIsPower && MainVars.canKillMe && !MainVars.playerKilled && !MainVars.playerProtected);
	return (MainVars.sceneBuffer[rCell].objectType == 0 && MainVars.sceneBuffer[rCell].objectIndex < 0) || (MainVars.sceneBuffer[rCell].objectType == 3 && !MainVars.playerIsPower && MainVars.canKillMe && !MainVars.playerProtected && !MainVars.playerKilled);
}
}

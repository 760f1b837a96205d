/*
 * Moves a player character cell by cell on the grid kept in the static MainVars class, whose
 * sceneBuffer is indexed as y * sceneX + x. setPlayer must run first: it places the player, looks
 * up its animators and sets playerStarted, and Update does nothing until then. Each frame Update
 * runs a small state machine on playerStatus: it slides the sprite toward the centre of the
 * current cell and, once there, calls controlCheck. controlCheck reads input, asks canMove whether
 * the neighbouring cell can be entered, and calls checkObject to act on the item found there.
 * Death, power and level-end results are written back into MainVars flags such as gameStopped and
 * exitGameCode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[System.Serializable]
public class playerControl : MonoBehaviour
{
    /// <summary>
    /// Set only at the end of setPlayer; it is the sole gate on Update.
    /// </summary>
    bool playerStarted;
    /// <summary>
    /// Set by checkTrapped when no side has been open for the whole trapped timer. While it is
    /// true, Update skips movement and only counts trappedCount down to death.
    /// </summary>
    bool playerIsTrapped;
    /// <summary>
    /// Set by killMe; it blocks input and idling, and lets diedCount run.
    /// </summary>
    bool playerIsDied;

    /// <summary>
    /// Offset of the drawn position from the logical cell (MainVars.playerX/playerY), in cell
    /// units. A move sets it to +1 or -1 so the sprite starts on the cell it left, and Update
    /// slides it back to 0.
    /// </summary>
    float playerPosX;
    float playerPosY;
    /// <summary>
    /// 0 means resting at a cell centre; 1 to 4 mean sliding after a move left, right, up or down.
    /// Cases 1 and 3 shrink the X or Y offset, and cases 2 and 4 grow it.
    /// </summary>
    int playerStatus;
    Animator playerAnim;

    Animator powerAnim;
    /// <summary>
    /// A GameObject that is switched active for as long as power lasts, not an Animator.
    /// </summary>
    GameObject hiPowerAnim;
    Animator takeAnim;
    Transform camTransform;

    // player speed when pushing
    float pushing = 1;

    //for idle time
    float idleTime = 3;
    /// <summary>
    /// Seconds of standing still before the Sleep animation plays. It is reset to 30 each time the
    /// player comes to rest after a move, and while it is 0 no idle animations are chosen.
    /// </summary>
    float sleepTime = 30;
    /// <summary>
    /// Trigger names filled in setPlayer; setIdle picks one of them at random.
    /// </summary>
    List<string> idleList = new List<string>();

    //for trapped time
    float trappedTimer = 10;

    // player power time
    float powerTime = 20;

    /// <summary>
    /// Remaining power seconds, loaded from powerTime by a lightning pickup and counted down in
    /// Update only while the game is not stopped.
    /// </summary>
    float powerCount;
    /// <summary>
    /// Grace period of 3 seconds between becoming trapped and being killed.
    /// </summary>
    float trappedCount;
    /// <summary>
    /// One second after death, after which Update stops the game with exit code 1.
    /// </summary>
    float diedCount;

    /// <summary>
    /// Input from the previous controlCheck call, reduced to -1, 0 or 1 per axis. currentAxis picks
    /// which axis drives a move (0 horizontal, 1 vertical), so diagonal input moves along one axis
    /// only.
    /// </summary>
    int axisX;
    int axisY;
    int currentAxis;


    public void Update()
    {
        if (playerStarted)
        {
            // Frames longer than half a second are ignored, so a long hitch does not advance
            // motion or timers in a single step.
            if (Time.deltaTime < 0.5f)
            {
                // Death can come from outside (playerKilled) or from the level clock reaching 0.
                // The playerIsDied check keeps killMe from running again on later frames.
                if (MainVars.playerKilled || MainVars.levelTime == 0) { if (!playerIsDied) killMe(false); }

                //player power time
                if (powerCount > 0)
                {
                    if (!MainVars.gameStopped)
                    {
                        powerCount -= Time.deltaTime;
                        if (powerCount <= 0)
                        {
                            powerCount = 0;

                            // The power trigger plays once as power runs out, and noPower then
                            // clears the flags.
                            if (powerAnim != null) { powerAnim.SetTrigger("Power"); }

                            noPower();
                        }
                    }
                }


                if (!playerIsTrapped)
                {
                    switch (playerStatus)
                    {
                        case 0:

                            // Idle branch. sleepTime counts down, and until it reaches 0 idleTime
                            // fires a random idle animation every 4 to 9 seconds, because the
                            // integer Random.Range excludes its maximum.
                            if (sleepTime > 0)
                            {
                                if (!playerIsDied)
                                {
                                    if (!MainVars.gameStopped)
                                    {
                                        sleepTime -= Time.deltaTime;
                                        if (sleepTime <= 0)
                                        {
                                            sleepTime = 0;
                                            setAnimation("Sleep");
                                        }
                                        else
                                        {
                                            idleTime -= Time.deltaTime;
                                            if (idleTime <= 0)
                                            {
                                                idleTime = Random.Range(4, 10);
                                                setIdle();
                                            }
                                        }
                                    }
                                }
                            }

                            // Input is polled on every resting frame, so a sleeping player still
                            // wakes on a key press.
                            if (!playerIsDied)
                            {
                                if (!MainVars.gameStopped)
                                {
                                    controlCheck();
                                }
                            }

                            break;


                        case 1:

                            // Slides toward the centre at playerSpeed * pushing cells per second.
                            // For example, with speed 2, pushing 1 and a 0.1 s frame the offset
                            // drops 0.2 per frame, so it takes 5 frames to go from 1 to 0. Any
                            // overshoot below 0 carries into the next move, because controlCheck
                            // adds 1 to the offset: -0.1 becomes 0.9.
                            playerPosX -= (Time.deltaTime * (MainVars.playerSpeed * pushing));
                            if (playerPosX < -0.5f) { playerPosX = -0.5f; }
                            playerSetPosition();

                            if (playerPosX <= 0)
                            {
                                // When dead or paused the slide ends here without calling
                                // controlCheck, so no new move starts and the offset is not
                                // snapped to 0.
                                if (playerIsDied) { playerStatus = 0; }
                                else
                                if (MainVars.gameStopped) { playerStatus = 0; }
                                else
                                    controlCheck();
                            }

                            break;


                        case 2:

                            // Mirror of case 1 for a move to the right: the offset rises from -1
                            // toward 0 and is capped at 0.5.
                            playerPosX += (Time.deltaTime * (MainVars.playerSpeed * pushing));
                            if (playerPosX > 0.5f) { playerPosX = 0.5f; }
                            playerSetPosition();

                            if (playerPosX >= 0)
                            {
                                if (playerIsDied) { playerStatus = 0; }
                                else
                                if (MainVars.gameStopped) { playerStatus = 0; }
                                else
                                    controlCheck();
                            }

                            break;


                        case 3:

                            // Vertical slide after a move up; the Y offset falls from +1 toward 0,
                            // as in case 1.
                            playerPosY -= (Time.deltaTime * (MainVars.playerSpeed * pushing));
                            if (playerPosY < -0.5f) { playerPosY = -0.5f; }
                            playerSetPosition();

                            if (playerPosY <= 0)
                            {
                                if (playerIsDied) { playerStatus = 0; }
                                else
                                if (MainVars.gameStopped) { playerStatus = 0; }
                                else
                                    controlCheck();
                            }

                            break;


                        case 4:

                            // Vertical slide after a move down; the Y offset rises from -1 toward
                            // 0.
                            playerPosY += (Time.deltaTime * (MainVars.playerSpeed * pushing));
                            if (playerPosY > 0.5f) { playerPosY = 0.5f; }
                            playerSetPosition();

                            if (playerPosY >= 0)
                            {
                                if (playerIsDied) { playerStatus = 0; }
                                else
                                if (MainVars.gameStopped) { playerStatus = 0; }
                                else
                                    controlCheck();
                            }

                            break;


                    }

                    // Death countdown. It runs only in the non-trapped branch, which is why killMe
                    // clears playerIsTrapped.
                    if (playerIsDied && diedCount > 0)
                    {
                        if (!MainVars.gameStopped)
                        {
                            diedCount -= Time.deltaTime;
                            if (diedCount <= 0)
                            {
                                diedCount = 0;
                                MainVars.gameStopped = true;
                                MainVars.exitGameCode = 1;
                            }
                        }
                    }

                }
                else
                {
                    // Trapped countdown. Unlike the other timers it also runs while the game is
                    // stopped, and when it ends the player dies.
                    if (playerIsTrapped && trappedCount > 0)
                    {
                        trappedCount -= Time.deltaTime;
                        if (trappedCount <= 0)
                        {
                            trappedCount = 0;
                            killMe(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places the player on the cell (cellX, cellY), which must lie inside sceneBuffer, and resets
    /// the flags for a new life. The cell is read as an open door before its type is overwritten
    /// with 3 below; read afterwards, it would never match type 4.
    /// </summary>
    public void setPlayer(int cellX, int cellY)
    {
        bool cellOccupied = (MainVars.sceneBuffer[cellY * MainVars.sceneX + cellX].objectType == 4 && 
        MainVars.doorStatus);

        // The player stays protected until its first successful move in controlCheck.
        MainVars.playerProtected = true;

        // Child objects are found by name, but only the three effect references are checked for
        // null later.
        playerAnim = transform.Find("Character").GetComponent<Animator>(); //find player animator

        powerAnim = transform.Find("Effects").gameObject.transform.Find("Power").GetComponent<Animator>(); // find player power animator

        hiPowerAnim = transform.Find("Effects").gameObject.transform.Find("HiPower").gameObject; // find player "power time end" animator

        takeAnim = transform.Find("Effects").gameObject.transform.Find("TakeItem").GetComponent<Animator>(); // find player "take item" animator

        MainVars.canKillMe = true; //player can kill or not


        MainVars.playerKilled = false; //player die or alive
        MainVars.playerIsPower = false; //player power or not
        playerIsTrapped = false; //player trapped
        playerIsDied = false; //player died


        idleList.Add("Idle1"); //add idle animations
        idleList.Add("Idle2");
        idleList.Add("Idle3");
        idleList.Add("Idle4");
        idleList.Add("Idle5");
        idleList.Add("Idle6");
        // Starts the first idle delay at 4 to 9 seconds.
        idleTime = Random.Range(4, 10); //set idle time

        camTransform = Camera.main.gameObject.transform; //sets camera transform

        MainVars.playerX = cellX; //get cell X
        MainVars.playerY = cellY; //get cell Y
        playerPosX = 0; //relative player X position
        playerPosY = 0; //relative player Y position



        //kill item at cell if exist
        if (MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectIndex >= 0)
        {
            // Removes any item already in the spawn cell, so checkObject is never needed for it.
            MainVars.objectBuffer[MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectIndex].killObject();
        }



        //check cell for closed sides
        MainVars.openCell(MainVars.playerX, MainVars.playerY, true, !MainVars.playerIsPower);

        // Type 3 marks the player's cell. canMove accepts only types 0, 1, 4 and 5 as free, so
        // other movers treat this cell as taken.
        MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectType = 3; //sets cell type

        playerSetPosition(); //move player to current cell immediately


        transform.Find("Character").gameObject.SetActive(true);


        // Spawning on an open door finishes the level at once. This is the same sequence
        // controlCheck runs when the player comes to rest on a door, with exit code 2.
        if (cellOccupied)
        {
            if (powerAnim != null) { powerAnim.SetTrigger("Power"); } //play power animation
            setAnimation("Laugh"); //add player animation
            MainVars.gameStopped = true; //pause game
            noPower(); //no has power
            MainVars.levelAdd(); //add level

            MainVars.exitGameCode = 2;
        }
        else
            setAnimation("Emerge"); //player appears

        playerStarted = true; //player started
    }

    void playerSetPosition()
    {
        // World position is (cell + offset) * cellDrift, with Y negated so higher row indices are
        // drawn lower. For example, playerX 3, offset 0.5 and cellDrift 2 give x = 7. The camera
        // follows at z = -10.
        camTransform.position = new Vector3((MainVars.playerX + playerPosX) * MainVars.cellDrift, 0 - (MainVars.playerY + playerPosY) * MainVars.cellDrift, -10);
        transform.position = new Vector3((MainVars.playerX + playerPosX) * MainVars.cellDrift, 0 - (MainVars.playerY + playerPosY) * MainVars.cellDrift, 0);
    }

    /// <summary>
    /// Called only from controlCheck, so it counts time only on frames when the player is at a cell
    /// centre. The four neighbours are probed with processPush false so that pushing is left
    /// unchanged. Any open side resets the timer to 10; after 10 seconds with none open the player
    /// becomes trapped, loses power and gets 3 seconds before death.
    /// </summary>
    void checkTrapped()
    {
        if (!playerIsTrapped)
        {
            if (!playerIsDied)
            {
                if (trappedTimer > 0)
                {
                    bool sideIsOpen = false;

                    if (canMove(-1, 0, MainVars.playerX - 1, MainVars.playerY, false)) sideIsOpen = true;
                    if (canMove(1, 0, MainVars.playerX + 1, MainVars.playerY, false)) sideIsOpen = true;
                    if (canMove(0, -1, MainVars.playerX, MainVars.playerY - 1, false)) sideIsOpen = true;
                    if (canMove(0, 1, MainVars.playerX, MainVars.playerY + 1, false)) sideIsOpen = true;

                    if (sideIsOpen)
                    {
                        trappedTimer = 10;
                    }
                    else
                    {
                        trappedTimer -= Time.deltaTime;
                        if (trappedTimer <= 0)
                        {
                            trappedTimer = 0;
                            playerIsTrapped = true;
                            noPower();
                            trappedCount = 3;
                            setAnimation("Sad");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns input into at most one move per call. An axis counts as pressed when its value passes
    /// ±sensivity; with sensivity 0.3, a horizontal value of -0.5 gives axisX = -1.
    /// </summary>
    void controlCheck()
    {
        int tempStatus = playerStatus;

        int tempAxisX = axisX;
        int tempAxisY = axisY;

        float tempAxisValueX = CrossPlatformInputManager.GetAxis("Horizontal");
        float tempAxisValueY = CrossPlatformInputManager.GetAxis("Vertical");


        axisX = 0;
        axisY = 0;

        if (tempAxisValueX < 0 - MainVars.sensivity) { axisX = -1; }
        if (tempAxisValueX > MainVars.sensivity) { axisX = 1; }
        if (tempAxisValueY < 0 - MainVars.sensivity) { axisY = -1; }
        if (tempAxisValueY > MainVars.sensivity) { axisY = 1; }

        // Choice of axis: a newly pressed axis wins, and if only one axis is held it wins. If both
        // are held as before, currentAxis keeps its old value. If both are pressed in the same
        // frame, the vertical check runs second and wins.
        if ((axisX != 0 && tempAxisX == 0) || (axisY == 0)) { currentAxis = 0; }
        if ((axisY != 0 && tempAxisY == 0) || (axisX == 0)) { currentAxis = 1; }



        // Starts from rest; playerStatus stays 0 unless one of the branches below makes a move.
        playerStatus = 0;

        if (currentAxis == 0)
        {
            if (axisX == -1)
            {
                // A successful move frees the old cell with openCell and shifts the logical cell
                // at once, then sets the offset to +1 so the sprite starts where it was. A blocked
                // horizontal attempt still plays the side jump animation.
                if (canMove(-1, 0, MainVars.playerX - 1, MainVars.playerY))
                {
                    MainVars.playerProtected = false;

                    MainVars.openCell(MainVars.playerX, MainVars.playerY);

                    MainVars.playerX--;
                    playerPosX += 1;
                    playerPosY = 0;
                    playerStatus = 1;

                    // If checkObject returns false (the player was killed), the new cell is not
                    // claimed and no jump plays. A door cell (type 4) keeps its type so the
                    // arrival check at the end can find it.
                    if (checkObject())
                    {

                        if (MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectType != 4)
                        {
                            MainVars.openCell(MainVars.playerX, MainVars.playerY, false, !MainVars.playerIsPower);
                            MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectType = 3;
                        }

                        // pushing below 1 means canMove found a pushable object, so the
                        // side-facing jump plays.
                        if (pushing < 1) { setAnimation("JumpLeft"); } else { setAnimation("Jump"); }
                    }
                }
                else
                    setAnimation("JumpLeft");

            }
            else
            if (axisX == 1)
            {
                // Mirror of the left move; the offset starts at -1.
                if (canMove(1, 0, MainVars.playerX + 1, MainVars.playerY))
                {
                    MainVars.playerProtected = false;

                    MainVars.openCell(MainVars.playerX, MainVars.playerY);

                    MainVars.playerX++;
                    playerPosX -= 1;
                    playerPosY = 0;
                    playerStatus = 2;



                    if (checkObject())
                    {

                        if (MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectType != 4)
                        {
                            MainVars.openCell(MainVars.playerX, MainVars.playerY, false, !MainVars.playerIsPower);
                            MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectType = 3;
                        }

                        if (pushing < 1) { setAnimation("JumpRight"); } else { setAnimation("Jump"); }
                    }
                }
                else
                    setAnimation("JumpRight");
            }

        }
        else
        if (currentAxis == 1)
        {
            if (axisY == 1)
            {
                // A positive vertical axis moves to row playerY - 1, which is drawn higher because
                // Y is negated.
                if (canMove(0, 1, MainVars.playerX, MainVars.playerY - 1))
                {
                    MainVars.playerProtected = false;

                    MainVars.openCell(MainVars.playerX, MainVars.playerY);

                    MainVars.playerY--;
                    playerPosX = 0;
                    playerPosY += 1;
                    playerStatus = 3;



                    if (checkObject())
                    {

                        if (MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectType != 4)
                        {
                            MainVars.openCell(MainVars.playerX, MainVars.playerY, false, !MainVars.playerIsPower);
                            MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectType = 3;
                        }

                        setAnimation("Jump");
                    }
                }
            }
            else
            if (axisY == -1)
            {
                // A negative vertical axis moves to row playerY + 1; the offset starts at -1.
                if (canMove(0, -1, MainVars.playerX, MainVars.playerY + 1))
                {
                    MainVars.playerProtected = false;

                    MainVars.openCell(MainVars.playerX, MainVars.playerY);

                    MainVars.playerY++;
                    playerPosX = 0;
                    playerPosY -= 1;
                    playerStatus = 4;



                    if (checkObject())
                    {

                        if (MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectType != 4)
                        {
                            MainVars.openCell(MainVars.playerX, MainVars.playerY, false, !MainVars.playerIsPower);
                            MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectType = 3;
                        }

                        setAnimation("Jump");
                    }
                }
            }
        }




        // This runs only when this call has just brought the player to rest. It resets the idle
        // and sleep timers, snaps the offset to 0, and ends the level with exit code 2 if the
        // resting cell is a door.
        if (tempStatus != playerStatus)
        {
            if (playerStatus == 0)
            {
                idleTime = Random.Range(4, 10);
                sleepTime = 30;
                playerPosX = 0;
                playerPosY = 0;
                playerSetPosition();

                if (MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectType == 4)
                {
                    if (powerAnim != null) { powerAnim.SetTrigger("Power"); } //play power animation
                    setAnimation("Laugh"); //add player animation
                    MainVars.gameStopped = true; //pause game
                    MainVars.playerKilled = false;
                    playerIsDied = false;
                    playerIsTrapped = false;
                    noPower(); //no has power
                    MainVars.levelAdd(); //add level

                    MainVars.exitGameCode = 2;
                }
            }
        }

        // Runs on every call, whether or not a move was made.
        checkTrapped();
    }

    /// <summary>
    /// A move attempt always processes pushing, so it resets pushing and may lower it.
    /// </summary>
    bool canMove(int moveIndexX, int moveIndexY, int cellX, int cellY)
    {
        return canMove(moveIndexX, moveIndexY, cellX, cellY, true);
    }

    /// <summary>
    /// A target cell is free when it holds no object with type 0, or has type 1; &amp;&amp; binds
    /// before ||. A door (type 4) is free while doorStatus is set, and type 5 is free while the
    /// player has power. Otherwise the object in the cell decides. A pushable one (playerCanMove)
    /// lets an unpowered player in only if its own canMove agrees; only the horizontal direction is
    /// passed to it, and success halves the speed. Other objects let the player through only if
    /// they are active and allow passage along the axis of the move.
    /// </summary>
    bool canMove(int moveIndexX, int moveIndexY, int cellX, int cellY, bool processPush)
    {
        int targetCell = cellY * MainVars.sceneX + cellX;

        bool canMove = false;

        // Only a real move attempt resets pushing, so the probes from checkTrapped leave the
        // current slide speed alone.
        if (processPush)
            pushing = 1;

        if (MainVars.sceneBuffer[targetCell].objectType == 0 && MainVars.sceneBuffer[targetCell].objectIndex < 0 || MainVars.sceneBuffer[targetCell].objectType == 1) { canMove = true; }
        if (MainVars.sceneBuffer[targetCell].objectType == 4 && MainVars.doorStatus) { canMove = true; }
        if (MainVars.sceneBuffer[targetCell].objectType == 5 && MainVars.playerIsPower) { canMove = true; }

        if (MainVars.sceneBuffer[targetCell].objectIndex >= 0 && !canMove)
        {
            if (MainVars.objectBuffer[MainVars.sceneBuffer[targetCell].objectIndex].objectControl.playerCanMove && !MainVars.playerIsPower)
            {
                if (MainVars.objectBuffer[MainVars.sceneBuffer[targetCell].objectIndex].objectControl.canMove(moveIndexX, processPush))
                {
                    canMove = true;

                    // At 0.5, with playerSpeed 2, the player crosses one cell per second instead
                    // of two.
                    if (processPush && !MainVars.playerIsPower)
                        pushing = 0.5f;
                }
            }
            else
            {
                if (MainVars.objectBuffer[MainVars.sceneBuffer[targetCell].objectIndex].objectControl.horizontalPass &&
                        MainVars.objectBuffer[MainVars.sceneBuffer[targetCell].objectIndex].objectControl.isActive &&
                        moveIndexX != 0)
                {
                    canMove = true;
                }

                if (MainVars.objectBuffer[MainVars.sceneBuffer[targetCell].objectIndex].objectControl.verticalPass &&
                        MainVars.objectBuffer[MainVars.sceneBuffer[targetCell].objectIndex].objectControl.isActive &&
                        moveIndexY != 0)
                {
                    canMove = true;
                }
            }
        }

        return canMove;
    }

    void setIdle()
    {
        // The integer Random.Range excludes its maximum, so with 6 names this gives 0 to 5; the
        // clamp only keeps the index inside the list.
        int idleIndex = Random.Range(0, idleList.Count);
        if (idleIndex > idleList.Count - 1) { idleIndex = idleList.Count - 1; }

        setAnimation(idleList[idleIndex]);
    }

    void setAnimation(string animCommand)
    {

        // Every animation is a trigger on the Character animator found in setPlayer, so this needs
        // setPlayer to have run.
        playerAnim.SetTrigger(animCommand);
    }

    /// <summary>
    /// Does nothing if the player already has power. The caller sets powerCount, so a second
    /// lightning pickup still restarts the 20 seconds.
    /// </summary>
    void setPower() //set "has power" state
    {
        if (!MainVars.playerIsPower)
        {
            MainVars.canKillMe = false;
            MainVars.playerIsPower = true;

            if (hiPowerAnim != null) { hiPowerAnim.SetActive(true); }//enable "power time end" animator

        }
    }

    /// <summary>
    /// Clearing powerCount stops the power countdown in Update.
    /// </summary>
    void noPower() //set "no power" state
    {
        if (MainVars.playerIsPower)
        {
            MainVars.canKillMe = true;
            MainVars.playerIsPower = false;
            powerCount = 0;

            if (hiPowerAnim != null) { hiPowerAnim.SetActive(false); }//disable "power time end" animator

        }
    }

    /// <summary>
    /// Clears the level's donut count and marks the score as changed. diedCount = 1 makes Update
    /// stop the game with exit code 1 after one second of unpaused time. Clearing playerIsTrapped
    /// is needed because the death countdown runs only in the non-trapped branch.
    /// </summary>
    void killMe(bool isCrying)
    {

        MainVars.playerKilled = true;
        MainVars.levelDonuts = 0;
        MainVars.scoreChange = true;

        diedCount = 1.0f;
        playerIsDied = true;
        playerIsTrapped = false;


        noPower();
        if (isCrying)
        {
            setAnimation("CryingDied");
        }
        else
        {
            setAnimation("Died");
        }

    }

    /// <summary>
    /// Acts on the object in the cell just entered, chosen by its objectFunction. It returns false
    /// only for hazards that kill the player (mystery box, bomb, ejector). Function values with no
    /// case fall through, and the player enters the cell.
    /// </summary>
    bool checkObject()
    {
        int objectPrize = 1;

        bool canMove = true;

        int cellIndex = MainVars.playerY * MainVars.sceneX + MainVars.playerX;
        // Same index as cellIndex; a negative value means the cell holds no object.
        int objectIndex = MainVars.sceneBuffer[MainVars.playerY * MainVars.sceneX + MainVars.playerX].objectIndex;
        if (objectIndex >= 0)
        {
            switch (MainVars.objectBuffer[objectIndex].objectControl.objectFunction)
            {
                case 0: //enemy
                    // Without power, an enemy has no effect here and the move goes on.
                    if (MainVars.playerIsPower) { StartCoroutine(MainVars.objectBuffer[objectIndex].objectControl.objectKill()); }
                    break;

                case 1: //mystery box
                    killMe(false);
                    canMove = false;
                    break;

                case 2: //bomb
                    killMe(false);
                    canMove = false;
                    break;

                case 3: //donut
                    if (takeAnim != null) { takeAnim.SetTrigger("Take"); } //play take item animation
                    StartCoroutine(MainVars.objectBuffer[objectIndex].objectControl.objectKill());
                    // The glitter effect plays on the cell's own objectControl, not on the item
                    // being removed.
                    MainVars.sceneBuffer[cellIndex].objectControl.fire(); //display some glittering
                    MainVars.donutsAdd(objectPrize); //add donut
                    break;

                case 4: //star
                    if (takeAnim != null) { takeAnim.SetTrigger("Take"); } //play take item animation
                    StartCoroutine(MainVars.objectBuffer[objectIndex].objectControl.objectKill());
                    MainVars.sceneBuffer[cellIndex].objectControl.fire(); //display some glittering
                    MainVars.starsAdd(objectPrize); //add star
                    break;

                case 5: //lightning
                    MainVars.collectItems[0].takeItem(); //"take item" message
                    if (powerAnim != null) { powerAnim.SetTrigger("Power"); } //play power animation
                    StartCoroutine(MainVars.objectBuffer[objectIndex].objectControl.objectKill());
                    // Power time is set before setPower, so a repeat pickup refreshes the duration
                    // even though setPower returns early.
                    MainVars.fullLife(); //full life
                    powerCount = powerTime; //add power time
                    setPower(); //set "has power" state
                    break;

                case 6: //clock
                    MainVars.collectItems[1].takeItem(); //"take item" message
                    if (powerAnim != null) { powerAnim.SetTrigger("Power"); } //play power animation
                    StartCoroutine(MainVars.objectBuffer[objectIndex].objectControl.objectKill());
                    MainVars.setBallTransform(MainVars.playerX, MainVars.playerY); //kill enemys with clock animation at current cell
                    break;

                case 7: //nuke
                    MainVars.collectItems[2].takeItem(); //"take item" message
                    if (powerAnim != null) { powerAnim.SetTrigger("Power"); } //play power animation
                    StartCoroutine(MainVars.objectBuffer[objectIndex].objectControl.objectKill());
                    MainVars.setEnemyKill(MainVars.playerX, MainVars.playerY); //kill all enemys
                    break;

                case 8: //stopwatch
                    MainVars.collectItems[3].takeItem(); //"take item" message
                    if (powerAnim != null) { powerAnim.SetTrigger("Power"); } //play power animation
                    StartCoroutine(MainVars.objectBuffer[objectIndex].objectControl.objectKill());
                    // Adds 60 seconds to the level clock.
                    MainVars.timeAdd(60.0f); //add time
                    break;

                case 9: //kaleidoscope
                    MainVars.collectItems[4].takeItem(); //"take item" message
                    if (powerAnim != null) { powerAnim.SetTrigger("Power"); } //play power animation
                    StartCoroutine(MainVars.objectBuffer[objectIndex].objectControl.objectKill());
                    MainVars.setBoardFill(MainVars.playerX, MainVars.playerY); //fill cells around current cell by items with color and position of current cell
                    break;

                case 10: //ejector
                    killMe(false);
                    canMove = false;
                    break;
                case 11: //mine
                    // A mine is collected like a donut only while powered; otherwise it has no
                    // effect here.
                    if (MainVars.playerIsPower)
                    {
                        if (takeAnim != null) { takeAnim.SetTrigger("Take"); } //play take item animation
                        StartCoroutine(MainVars.objectBuffer[objectIndex].objectControl.objectKill());
                        MainVars.sceneBuffer[cellIndex].objectControl.fire(); //display some glittering
                        MainVars.donutsAdd(objectPrize); //add donut
                    }
                    break;
                case 13: //door because of done
                    if (powerAnim != null) { powerAnim.SetTrigger("Power"); } //play power animation
                    StartCoroutine(MainVars.objectBuffer[objectIndex].objectControl.objectKill());
                    // Exit code 4 is set, but the game is not stopped here.
                    MainVars.exitGameCode = 4;
                    break;
            }
        }

        // This runs after every pickup, so losing the last health ends in the crying death even
        // when the move itself was allowed.
        if (MainVars.levelHealth == 0) { killMe(true); }

        return canMove;
    }
}

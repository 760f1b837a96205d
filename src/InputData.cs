/*
 * Turns mouse clicks or single touches into one press, release and position interface, following
 * whichever device was used last; any touch this frame selects touch mode. For touch,
 * getButtonDown latches btnPressed and only getButtonUp clears it. getButtonUp must therefore keep
 * being called, or later touches never count as new presses.
 */
using System;
using UnityEngine;

[Serializable]
public class InputData
{
   private bool isMouse;
   private Vector3 lastTouch;
   private bool btnPressed;

   public InputData()
   {
      isMouse = false;
      lastTouch = Vector3.zero;
      btnPressed = false;
   }

   public virtual bool getButtonDown()
   {
      bool newPush = false;

      if(MainVars.gameStopped == false)
      {
         bool mousePush = Input.GetMouseButtonDown(0);

         if(mousePush == true)
            isMouse = true;
         if(Input.touchCount > 0)
            isMouse = false;
         if(isMouse == true)
            newPush = mousePush;
         else
         {
            // A touch counts as a press only with exactly one finger down and no press latched;
            // two fingers report nothing.
            if(Input.touchCount == 1)
            {
            if(btnPressed == false)
            {
               btnPressed = true;
               newPush = true;
            }
            }
         }
      }
      return(newPush);
   }

   public virtual bool getButtonUp()
   {
      bool newPush = false;

      // While the game is stopped, the latch is released and no release is reported.
      if(MainVars.gameStopped == true)
      {
         btnPressed = false;
         newPush = false;
      }
      else
      {
         bool mousePush = Input.GetMouseButtonUp(0);

         if(mousePush == true)
            isMouse = true;
         if(Input.touchCount > 0)
            isMouse = false;
         if(isMouse == true)
            newPush = mousePush;
         else
         {
         // Fires once, when all fingers have lifted after a latched press.
         if(Input.touchCount == 0)
         {
            if(btnPressed == true)
            {
               btnPressed = false;
               newPush = true;
            }
         }
         }
      }
      return(newPush);
   }

   public virtual Vector3 getPosition()
   {
      if(Input.GetMouseButtonDown(0) == true)
         isMouse = true;
      if(Input.touchCount > 0)
         isMouse = false;
      Vector3 chPos = Vector3.zero;
      if(isMouse == true)
         chPos = Input.mousePosition;
      else
      {
         // With zero or several touches, the last single-touch point is returned, so the position
         // of a release is still known.
         if(Input.touchCount == 1)
            lastTouch = Input.GetTouch(0).position;
         chPos = lastTouch;
      }
      return(chPos);
   }
}

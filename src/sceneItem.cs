/*
 * One grid cell: its block GameObject and controller, a block type, a selection value, and
 * objectIndex into MainVars.objectBuffer, with -1 meaning no object. killObject destroys the
 * object but leaves its buffer entry, so other cells' indices stay valid.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class sceneItem
{
   public GameObject objectItem;
   public blockController objectControl;
   public int objectType;
   public int objectSelected;
   public int objectIndex;

   public sceneItem(int objType, int objSelected)
   {
      objectIndex = -1;
      objectType = objType;
      objectSelected = objSelected;
   }

   public virtual bool activateBlock()
   {
      bool chState = false;

      // Succeeds once: only a cell with a controller, no object and type 0 activates. It then
      // becomes type 1, so later calls return false.
      if(this.objectControl != null)
      {
      if(objectIndex < 0)
      {
      if(objectType == 0)
      {
         this.objectControl.activeBlock();
         objectType = 1;
         chState = true;
      }
      }
      }
      return(chState);
   }

   public virtual void killBlock()
   {
      if(this.objectItem != null)
         GameObject.Destroy(this.objectItem);
      this.objectControl = null;
   }

   public virtual void killObject()
   {
      if(objectIndex >= 0)
      {
         MainVars.objectBuffer[objectIndex].killObject();
         objectIndex = -1;
      }
   }

   public virtual int getGadget()
   {
      int chGadget = -1;

      if(objectIndex >= 0)
         chGadget = MainVars.objectBuffer[objectIndex].getGadget();

      return(chGadget);
   }

   public virtual void setGadget()
   {
      if(objectIndex >= 0)
      {
      // Nothing happens while no gadget is selected, that is, when gadgetIndex is negative.
      if(MainVars.gadgetIndex >= 0)
         MainVars.objectBuffer[objectIndex].setGadget();
      }
   }
}

/*
 * Owns one instantiated object and its objectControl and replaces it in place. Each changeObject
 * destroys the current instance, creates a new child of the given transform, activates it and
 * calls objectStart. The string overload loads the prefab through FileManager and passes false to
 * objectStart; the asset overload passes true.
 */
using System;
using UnityEngine;

[Serializable]
public class objectItem
{
   public objectControl objectControl;
   private GameObject objectGame;

   public objectItem(int objIndex, string objName, int objParam, int objX, int objY, Transform objTransform)
   {
      changeObject(objIndex,objName,objParam,objX,objY,objTransform);
   }

   public virtual void killObject()
   {
      if(objectGame != null)
         GameObject.Destroy(objectGame);
      // Both references are cleared even when nothing was alive, so getGadget then returns -1.
      objectGame = null;
      this.objectControl = null;
   }

   public virtual void changeObject(int objIndex, string objName, int objParam, int objX, int objY, Transform objTransform)
   {
      killObject();
      objectGame = GameObject.Instantiate(FileManager.objectLoad(objName),objTransform);
      objectGame.SetActive(true);
      // The prefab must carry an objectControl, because objectStart is called on it immediately.
      this.objectControl = objectGame.GetComponent<objectControl>();
      this.objectControl.objectStart(objIndex,objParam,objX,objY,false,objTransform);
   }

   public virtual void changeObject(int objIndex, GameObject objAsset, int objParam, int objX, int objY, Transform objTransform)
   {
      killObject();
      objectGame = GameObject.Instantiate(objAsset,objTransform);
      objectGame.SetActive(true);
      this.objectControl = objectGame.GetComponent<objectControl>();
      this.objectControl.objectStart(objIndex,objParam,objX,objY,true,objTransform);
   }

   public virtual int getGadget()
   {
      int chGadget = -1;

      if(this.objectControl != null)
         chGadget = this.objectControl.storeIndex;

      return(chGadget);
   }

   public virtual void setGadget()
   {
      if(this.objectControl != null)
      {
         // Activates only when this object's storeIndex equals the selected gadget.
         if(this.objectControl.storeIndex == MainVars.gadgetIndex)
            this.objectControl.setActive();
      }
   }
}

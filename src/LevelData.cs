/*
 * Builds a level grid in MainVars from levelData, a string of fixed-width decimal digits. The
 * header sets the grid size and start cell. Each cell then adds one sceneItem to sceneBuffer and,
 * when it holds an object, one objectItem created under objectPath to objectBuffer. Both buffers
 * are appended to and are not cleared here.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelData : MonoBehaviour
{
   public float levelTime;
   public int levelStars;
   public string levelData;
   public float cameraSize;
   public int floorIndex;

   public LevelData()
   {
      levelTime = 120.0F;
      levelStars = 10;
      levelData = string.Empty;
      cameraSize = 10.0F;
   }

   public virtual void levelLoad(Transform objectPath)
   {
      string chBuffer = levelData;

      // A negative scheme means none has been chosen; integer Random.Range excludes 16, giving 0
      // to 15.
      if(MainVars.colorScheme < 0)
      {
         MainVars.colorScheme = UnityEngine.Random.Range(0,16);
         if(MainVars.colorScheme > 15)
            MainVars.colorScheme = 15;
      }
      // Header: width and height, two skipped characters, start X and Y, then four more skipped
      // characters, 12 in all before the cells.
      MainVars.sceneX = int.Parse(chBuffer.Substring(0,2));
      chBuffer = chBuffer.Substring(2);
      MainVars.sceneY = int.Parse(chBuffer.Substring(0,2));
      chBuffer = chBuffer.Substring(2);
      chBuffer = chBuffer.Substring(2);
      MainVars.startX = int.Parse(chBuffer.Substring(0,2));
      chBuffer = chBuffer.Substring(2);
      MainVars.startY = int.Parse(chBuffer.Substring(0,2));
      chBuffer = chBuffer.Substring(2);
      chBuffer = chBuffer.Substring(2);
      chBuffer = chBuffer.Substring(2);
      MainVars.playerX = MainVars.startX;
      MainVars.playerY = MainVars.startY;
      for(int chY=0; chY < MainVars.sceneY; chY = chY + 1)
      {
         for(int chX=0; chX < MainVars.sceneX; chX = chX + 1)
         {
            // Each cell takes 5 characters in row order: block digit, object number stored one
            // higher, and parameter. For example, 20301 gives block 2, object 2 and parameter 1.
            // An object field of 00 gives -1, meaning no object.
            int blockI = int.Parse(chBuffer.Substring(0,1));
            chBuffer = chBuffer.Substring(1);
            int objI = int.Parse(chBuffer.Substring(0,2)) - 1;
            chBuffer = chBuffer.Substring(2);
            int objP = int.Parse(chBuffer.Substring(0,2));
            chBuffer = chBuffer.Substring(2);
            // Stored codes 98 and 99 place no object and set block 0 or block 4.
            if(objI == 97)
            {
               blockI = 0;
               objI = -1;
               objP = 0;
            }
            if(objI == 98)
            {
               blockI = 4;
               objI = -1;
               objP = 0;
            }
            // Object 3 is replaced by plain block 1 unless playerLevel equals gameLevel.
            if(objI == 3)
            {
               if(MainVars.playerLevel != MainVars.gameLevel)
               {
                  blockI = 1;
                  objI = -1;
                  objP = 0;
               }
            }
            if(objI == 11)
            {
               blockI = 0;
               objI = 11;
               objP = 0;
            }
            // The object's index in objectBuffer is taken before it is added.
            int blockE = MainVars.objectBuffer.Count;
            MainVars.sceneBuffer.Add(new sceneItem(blockI,objP));
            if(objI >= 0)
            {
               MainVars.objectBuffer.Add(new objectItem(blockE,MainVars.getObjectName(objI,objP),objP,chX,chY,objectPath));
            }
         }
      }
   }
}

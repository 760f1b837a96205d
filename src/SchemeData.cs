/*
 * Holds an array of color indices; the constructor keeps the caller's array reference, so later
 * changes to that array show through.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class SchemeData
{
   public int[] colorIndex;

   public SchemeData(int[] cData)
   {
      colorIndex = cData;
   }
}

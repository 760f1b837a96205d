/*
 * Holds a tip text with its start and end screen positions, all set once through the constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class TipData
{
   public Vector2 screenPositionStart;
   public Vector2 screenPositionEnd;
   public string tipText;

   public TipData(Vector2 posStart, Vector2 posEnd, string tText)
   {
      screenPositionStart = posStart;
      screenPositionEnd = posEnd;
      tipText = tText;
   }
}

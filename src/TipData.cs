using System;
using UnityEngine;

[Serializable]
public class TipData
{
   public Vector2 screenPositionStart;
   public Vector2 screenPositionEnd;
   public string tipText;

   /// <summary>
   /// tipText is set to empty first and then replaced by tText.
   /// </summary>
   public TipData(Vector2 posStart, Vector2 posEnd, string tText)
   {
      tipText = string.Empty;
      screenPositionStart = posStart;
      screenPositionEnd = posEnd;
      tipText = tText;
   }
}

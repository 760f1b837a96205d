/*
 * Copies one string into every Text component listed in textList, in array order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class BorderText : MonoBehaviour
{
	public Text[] textList;

	public virtual void setText(string sText)
	{
		for (int i = 0; i < textList.Length; i++)
		{
			textList[i].text = sText;
		}
	}

	public virtual void Main()
	{
	}
}

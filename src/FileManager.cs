using Boo.Lang.Runtime;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class FileManager : MonoBehaviour
{
	/// <summary>
	/// Resources.Load gives null for a missing path, and the cast then yields null, so callers must
	/// handle a null prefab. The same holds for the loaders below.
	/// </summary>
	public static GameObject blockLoad(int blockType, int blockModel)
	{
		return Resources.Load(RuntimeServices.op_Addition("Scenery/Background/", getBlockName(blockType, blockModel))) as GameObject;
	}

	public static GameObject playerLoad()
	{
		// The prefab name comes from MainVars.playerIndex, so playerIndex 3 loads
		// "Scenery/Player/Player3".
		return Resources.Load(RuntimeServices.op_Addition("Scenery/Player/Player", MainVars.playerIndex.ToString("0"))) as GameObject;
	}

	public static GameObject playerSelectLoad(int pIndex)
	{
		return Resources.Load(RuntimeServices.op_Addition("Scenery/Player/Selection/Player", pIndex.ToString("0"))) as GameObject;
	}

	public static Sprite spriteLoad(string cName)
	{
		Texture2D texture2D = Resources.Load(RuntimeServices.op_Addition("Textures/", cName)) as Texture2D;
		// The texture must exist under Textures/, because its width and height are read directly.
		// The pivot is the centre, at 100 pixels per unit.
		return Sprite.Create(texture2D, new Rect(0f, 0f, (float)((Texture)texture2D).width, (float)((Texture)texture2D).height), new Vector2(0.5f, 0.5f), 100f);
	}

	public static GameObject objectLoad(string cName)
	{
		return Resources.Load(RuntimeServices.op_Addition("Scenery/Objects/", cName)) as GameObject;
	}

	public static GameObject levelLoad(string cName)
	{
		return Resources.Load(RuntimeServices.op_Addition("Levels/", cName)) as GameObject;
	}

	public static GameObject UIObjectLoad(string cName)
	{
		return Resources.Load(RuntimeServices.op_Addition("UI/", cName)) as GameObject;
	}

	private static string getBlockName(int blockType, int blockModel)
	{
		string text = "Wall0";
		// Types below 2 get a random Block name. Type 2 maps models 0 to 17 to WallN, and any
		// other model stays "Wall0". Type 4 is "Door", and every other type falls back to "Wall0".
		if (blockType < 2)
		{
			// The integer Random.Range excludes its maximum, so num is 0 to 3.
			int num = UnityEngine.Random.Range(0, 4);
			if (num > 3)
			{
				num = 3;
			}
			text = RuntimeServices.op_Addition("Block", num.ToString("0"));
		}
		else if (blockType == 2)
		{
			int num2 = blockModel;
			if (num2 == 0)
			{
				text = "Wall0";
			}
			else if (num2 == 1)
			{
				text = "Wall1";
			}
			else if (num2 == 2)
			{
				text = "Wall2";
			}
			else if (num2 == 3)
			{
				text = "Wall3";
			}
			else if (num2 == 4)
			{
				text = "Wall4";
			}
			else if (num2 == 5)
			{
				text = "Wall5";
			}
			else if (num2 == 6)
			{
				text = "Wall6";
			}
			else if (num2 == 7)
			{
				text = "Wall7";
			}
			else if (num2 == 8)
			{
				text = "Wall8";
			}
			else if (num2 == 9)
			{
				text = "Wall9";
			}
			else if (num2 == 10)
			{
				text = "Wall10";
			}
			else if (num2 == 11)
			{
				text = "Wall11";
			}
			else if (num2 == 12)
			{
				text = "Wall12";
			}
			else if (num2 == 13)
			{
				text = "Wall13";
			}
			else if (num2 == 14)
			{
				text = "Wall14";
			}
			else if (num2 == 15)
			{
				text = "Wall15";
			}
			else if (num2 == 16)
			{
				text = "Wall16";
			}
			else if (num2 == 17)
			{
				text = "Wall17";
			}
		}
		else if (blockType == 4)
		{
			text = "Door";
		}
		return text;
	}
}

/*
 * Loads prefabs and textures from Unity's Resources folders by joining a folder prefix with an
 * asset name. Wall, block and door prefab names come from getBlockName, and player prefabs use the
 * shared MainVars.playerIndex. Resources.Load gives null when nothing is found at the path, and
 * the `as` cast gives null when the asset is not of the requested type.
 */
using Boo.Lang.Runtime;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class FileManager : MonoBehaviour
{
	public static GameObject blockLoad(int blockType, int blockModel)
	{
		// getBlockName may choose at random, so two calls with the same arguments can load
		// different block prefabs.
		return Resources.Load("Scenery/Background/" + getBlockName(blockType, blockModel)) as GameObject;
	}

	public static GameObject playerLoad()
	{
		// ToString("0") writes the index as plain digits; playerIndex 3 loads
		// "Scenery/Player/Player3".
		return Resources.Load("Scenery/Player/Player" + MainVars.playerIndex.ToString("0")) as GameObject;
	}

	public static GameObject playerSelectLoad(int pIndex)
	{
		return Resources.Load("Scenery/Player/Selection/Player" + pIndex.ToString("0")) as GameObject;
	}

	public static Sprite spriteLoad(string cName)
	{
		Texture2D texture = Resources.Load("Textures/" + cName) as Texture2D;
		// The sprite spans the whole texture, with its pivot at the centre and 100 texture pixels
		// per world unit.
		return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
	}

	public static GameObject objectLoad(string cName)
	{
		return Resources.Load("Scenery/Objects/" + cName) as GameObject;
	}

	public static GameObject levelLoad(string cName)
	{
		return Resources.Load("Levels/" + cName) as GameObject;
	}

	public static GameObject UIObjectLoad(string cName)
	{
		return Resources.Load("UI/" + cName) as GameObject;
	}

	private static string getBlockName(int blockType, int blockModel)
	{
		// Wall0 is the fallback for blockType 3, for any type above 4, and for blockType 2 with a
		// model outside 0 to 17.
		string blockName = "Wall0";
		// Any type below 2, negatives included, gets one of Block0 to Block3 at random, whatever
		// the model.
		if (blockType < 2)
		{
			// The integer Random.Range excludes its maximum, so blockIndex is 0 to 3.
			int blockIndex = UnityEngine.Random.Range(0, 4);
			if (blockIndex > 3)
			{
				blockIndex = 3;
			}
			blockName = "Block" + blockIndex.ToString("0");
		}
		else if (blockType == 2)
		{
			// Models 0 to 17 map straight to "Wall" plus the model number, so model 7 gives
			// "Wall7".
			if (blockModel == 0)
			{
				blockName = "Wall0";
			}
			else if (blockModel == 1)
			{
				blockName = "Wall1";
			}
			else if (blockModel == 2)
			{
				blockName = "Wall2";
			}
			else if (blockModel == 3)
			{
				blockName = "Wall3";
			}
			else if (blockModel == 4)
			{
				blockName = "Wall4";
			}
			else if (blockModel == 5)
			{
				blockName = "Wall5";
			}
			else if (blockModel == 6)
			{
				blockName = "Wall6";
			}
			else if (blockModel == 7)
			{
				blockName = "Wall7";
			}
			else if (blockModel == 8)
			{
				blockName = "Wall8";
			}
			else if (blockModel == 9)
			{
				blockName = "Wall9";
			}
			else if (blockModel == 10)
			{
				blockName = "Wall10";
			}
			else if (blockModel == 11)
			{
				blockName = "Wall11";
			}
			else if (blockModel == 12)
			{
				blockName = "Wall12";
			}
			else if (blockModel == 13)
			{
				blockName = "Wall13";
			}
			else if (blockModel == 14)
			{
				blockName = "Wall14";
			}
			else if (blockModel == 15)
			{
				blockName = "Wall15";
			}
			else if (blockModel == 16)
			{
				blockName = "Wall16";
			}
			else if (blockModel == 17)
			{
				blockName = "Wall17";
			}
		}
		else if (blockType == 4)
		{
			blockName = "Door";
		}
		return blockName;
	}
}

using UnityEngine;

/// <summary>
/// One board cell's view, on every background prefab: the floor under it, the jelly that the
/// player eats, and the glitter played when an item is taken there.
/// </summary>
[System.Serializable]
public class blockController : MonoBehaviour {

/// <summary>
/// The floor is shown on every cell; the jelly only on a type 1 cell.
/// </summary>
public void setBlock (int blockType, Sprite floor){
	transform.Find("Floor").GetComponent<SpriteRenderer>().sprite = floor;
	transform.Find("Jelly").gameObject.SetActive(blockType == 1);
	}

public void clearBlock (){
	transform.Find("Jelly").gameObject.SetActive(false);
	}

public void activeBlock (){
	transform.Find("Jelly").gameObject.SetActive(true);
	}

public void fire (){
	transform.Find("Glitter").GetComponent<Animator>().SetTrigger("Fire");
	}
}

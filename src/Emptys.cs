/*
 * Pools the empty tile objects and lends them out in list order, with currID tracking how many are
 * in use. CreateTile places and configures the next one. ResetTile or ResetAll hide tiles and
 * parent them back to dispenserParent, and SetTiles forwards a GameManager to the active ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Emptys : MonoBehaviour {

	public List<GameObject> emptyTiles;
	public GameObject dispenserParent;
	private int currID;

	void Start()
	{
		foreach(GameObject go in emptyTiles)
		{
			go.SetActive(false);
		}

		currID = 0;
	}

	public void DisableParticles()
	{
		foreach(GameObject go in emptyTiles)
		{
			go.GetComponent<Tiles>().psTrail.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Needs currID below the pool size, which CheckCount reports. x and y are cell indices scaled
	/// by 2.05 and 1.85.
	/// </summary>
	public GameObject CreateTile(int x, int y, int rotation, bool movable)
	{
		emptyTiles[currID].SetActive(true);
		emptyTiles[currID].transform.localPosition = new Vector3(x * 2.05f, y * 1.85f, 0);
		emptyTiles[currID].GetComponent<Tiles>().movable = movable;
		emptyTiles[currID].GetComponent<Tiles>().rotation = rotation;
		emptyTiles[currID].GetComponent<Tiles>().CheckEverything();
		currID++;

		return emptyTiles[currID - 1];
	}

	public bool CheckCount()
	{
		if(currID < emptyTiles.Count)
		{
			return true;
		}

		else
		{
			return false;
		}
	}

	public void ResetTile(GameObject res)
	{
		res.SetActive(false);
		int temp = 0;

		for(int i = 0; i < emptyTiles.Count; i++)
		{
			if(emptyTiles[i] == res)
			{
				temp = i;
				break;
			}
		}

		// Removing and re-adding moves the tile to the end. With three tiles out and index 1
		// returned, currID becomes 2 and index 2 now holds a hidden tile.
		emptyTiles.Remove(emptyTiles[temp]);
		res.transform.parent = dispenserParent.transform;
		emptyTiles.Add(res);

		currID--;

		if(currID < 0)
		{
			currID = 0;
		}
	}

	public void ResetAll()
	{
		for(int i = 0; i < emptyTiles.Count; i++)
		{
			emptyTiles[i].transform.parent = dispenserParent.transform;
			emptyTiles[i].SetActive(false);
		}

		currID = 0;
	}

	public void SetTiles(GameManager GM)
	{
		for(int i = 0; i < emptyTiles.Count; i++)
		{
			if(emptyTiles[i].activeInHierarchy)
			{
				emptyTiles[i].GetComponent<Tiles>().SetTile(GM);
			}
		}
	}
}

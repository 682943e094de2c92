/*
 * Hands out corner tiles from a fixed pool. Start hides every pooled object, CreateTile activates
 * the next one at a grid cell and configures its Tiles component, and currID counts how many are
 * out. ResetTile and ResetAll put tiles back under dispenserParent, and SetTiles passes a
 * GameManager to each tile that is still active.
 */
using UnityEngine;
using System.Collections.Generic;

public class Corners : MonoBehaviour {

	public List<GameObject> cornerTiles;
	public GameObject dispenserParent;
	private int currID;

	void Start()
	{
		foreach(GameObject go in cornerTiles)
		{
			go.SetActive(false);
		}

		currID = 0;
	}

	public void DisableParticles()
	{
		foreach(GameObject go in cornerTiles)
		{
			go.GetComponent<Tiles>().psTrail.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Call only while CheckCount is true, since index currID must exist. Grid cell (2, 3) lands at
	/// local (4.1, 5.55, 0).
	/// </summary>
	public GameObject CreateTile(int x, int y, int rotation, bool movable)
	{
		cornerTiles[currID].SetActive(true);
		cornerTiles[currID].transform.localPosition = new Vector3(x * 2.05f, y * 1.85f, 0);
		cornerTiles[currID].GetComponent<Tiles>().movable = movable;
		cornerTiles[currID].GetComponent<Tiles>().rotation = rotation;
		cornerTiles[currID].GetComponent<Tiles>().CheckEverything();
		currID++;

		return cornerTiles[currID - 1];
	}

	public bool CheckCount()
	{
		if(currID < cornerTiles.Count)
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

		for(int i = 0; i < cornerTiles.Count; i++)
		{
			if(cornerTiles[i] == res)
			{
				temp = i;
				break;
			}
		}

		// Sending the tile to the end of the list keeps the active tiles packed at the front, so
		// index currID stays the next hidden one.
		cornerTiles.Remove(cornerTiles[temp]);
		res.transform.parent = dispenserParent.transform;
		cornerTiles.Add(res);

		currID--;

		if(currID < 0)
		{
			currID = 0;
		}
	}

	public void ResetAll()
	{
		for(int i = 0; i < cornerTiles.Count; i++)
		{
			cornerTiles[i].transform.parent = dispenserParent.transform;
			cornerTiles[i].SetActive(false);
		}

		currID = 0;
	}

	public void SetTiles(GameManager GM)
	{
		for(int i = 0; i < cornerTiles.Count; i++)
		{
			if(cornerTiles[i].activeInHierarchy)
			{
				cornerTiles[i].GetComponent<Tiles>().SetTile(GM);
			}
		}
	}
}

/*
 * Lends straight tile objects from a fixed list in order, with currID marking where the hidden
 * ones begin. CreateTile positions and configures the next tile, and CheckCount tells whether any
 * remain. The reset methods hide tiles and reparent them under dispenserParent, and SetTiles
 * updates only the active tiles with a GameManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Straights : MonoBehaviour {

	public List<GameObject> straightTiles;
	public GameObject dispenserParent;
	private int currID;

	void Start()
	{
		foreach(GameObject go in straightTiles)
		{
			go.SetActive(false);
		}
		currID = 0;
	}

	public void DisableParticles()
	{
		foreach(GameObject go in straightTiles)
		{
			go.GetComponent<Tiles>().psTrail.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The list indexer throws once the pool is exhausted, so check CheckCount first. The returned
	/// object is the tile just activated.
	/// </summary>
	public GameObject CreateTile(int x, int y, int rotation, bool movable)
	{
		straightTiles[currID].SetActive(true);
		straightTiles[currID].transform.localPosition = new Vector3(x * 2.05f, y * 1.85f, 0);
		straightTiles[currID].GetComponent<Tiles>().movable = movable;
		straightTiles[currID].GetComponent<Tiles>().rotation = rotation;
		straightTiles[currID].GetComponent<Tiles>().CheckEverything();
		currID++;

		return straightTiles[currID - 1];
	}

	public bool CheckCount()
	{
		if(currID < straightTiles.Count)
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

		for(int i = 0; i < straightTiles.Count; i++)
		{
			if(straightTiles[i] == res)
			{
				temp = i;
				break;
			}
		}

		straightTiles.Remove(straightTiles[temp]);
		res.transform.parent = dispenserParent.transform;
		straightTiles.Add(res);

		// The reordering above keeps the active tiles at indices 0 to currID-1. The clamp stops a
		// reset with no tiles out from driving the count negative.
		currID--;

		if(currID < 0)
		{
			currID = 0;
		}
	}

	public void ResetAll()
	{
		for(int i = 0; i < straightTiles.Count; i++)
		{
			straightTiles[i].transform.parent = dispenserParent.transform;
			straightTiles[i].SetActive(false);
		}

		currID = 0;
	}

	public void SetTiles(GameManager GM)
	{
		for(int i = 0; i < straightTiles.Count; i++)
		{
			if(straightTiles[i].activeInHierarchy)
			{
				straightTiles[i].GetComponent<Tiles>().SetTile(GM);
			}
		}
	}
}

/*
 * Scatters pooled lily pad objects across random, distinct cells of a square grid and animates
 * each one with Tween coroutines. createdLeknos marks occupied cells, leknoID cycles through the
 * pool, and ResetLeknos hides every object, restores it and clears the grid.
 */
using UnityEngine;

public class Waterlily : MonoBehaviour {

	public GameObject[] leknos;
	public bool[,] createdLeknos;

	private int leknoID;
	
	void Start () 
	{
		foreach(GameObject go in leknos)
		{
			go.SetActive(false);
		}

		leknoID = 0;
	}

	public void CreateLeknos(int sizeOfGame)
	{
		createdLeknos = new bool[sizeOfGame, sizeOfGame];

		int count = 0;
		// The integer upper bound is exclusive, so a size of 4 gives 5 to 12 pads.
		count = Random.Range(5, sizeOfGame * 3 + 1);

		int x = 0, y = 0;

		for(int i = 0; i < count; i++)
		{
			// Rerolls until a free cell turns up; the first pad always takes (0, 0).
			while(createdLeknos[x, y])
			{
				x = Random.Range(0, sizeOfGame);
				y = Random.Range(0, sizeOfGame);
			}

			CreateLekno(x, y);

			createdLeknos[x, y] = true;
		}
	}

	private void CreateLekno(int x, int y)
	{
		leknos[leknoID].SetActive(true);
		leknos[leknoID].transform.localPosition = new Vector3(x * 2.05f, y * 1.85f);

		StartCoroutine(Tween.BounceLocalScale(leknos[leknoID].transform, Random.Range(0.05f, 0.08f), Random.Range(0.05f, 0.1f)));
		StartCoroutine(Tween.BounceRotation2D(leknos[leknoID].transform, Random.Range(5f, 15f), Random.Range(0.05f, 0.1f)));

		if(Random.value > 0.3f)
		{
			StartCoroutine(Tween.BouncePositionUpwards(leknos[leknoID].transform, Random.Range(0.1f, 0.3f), Random.Range(0.05f, 0.1f)));
		}

		if(Random.value > 0.5f)
		{
			StartCoroutine(Tween.BouncePositionSideways(leknos[leknoID].transform, Random.Range(0.1f, 0.3f), Random.Range(0.05f, 0.1f)));
		}

		leknoID++;

		// Wraps after index 14, so indices 0 to 14 are reused in turn.
		if(leknoID > 14)
		{
			leknoID = 0;
		}
	}

	public void ResetLeknos()
	{
		foreach(GameObject go in leknos)
		{
			go.SetActive(false);
			go.transform.localScale = Vector3.one;
			go.transform.localRotation = Quaternion.identity;
		}

		System.Array.Clear(createdLeknos, 0, createdLeknos.Length);
	}
}

/*
 * Switches GameParent between a four-tile and a five-tile layout; fourOrFive records whether the
 * four-tile layout is applied.
 */
using UnityEngine;

public class SizeManager : MonoBehaviour 
{
	public Transform GameParent;
	private bool fourOrFive;

	void Awake()
	{
		SetFourTiles();
		fourOrFive = true;
	}

	/// <summary>
	/// Acts only on a change between 4 and 5; any other size is ignored.
	/// </summary>
	public void SetSize(int size)
	{
		if(size == 4)
		{
			if(!fourOrFive)
			{
				SetFourTiles();
				fourOrFive = true;
			}
		}

		else if(size == 5)
		{
			if(fourOrFive)
			{
				SetFiveTiles();
				fourOrFive = false;
			}
		}
	}

	private void SetFiveTiles()
	{
		GameParent.localPosition = new Vector3(-0.8f, -0.8f, 1f);
		GameParent.localScale = new Vector3(0.8f, 0.8f, 1f);
	}

	private void SetFourTiles()
	{
		GameParent.localPosition = Vector3.zero;
		GameParent.localScale = Vector3.one;
	}
}

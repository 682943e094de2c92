/*
 * Loads level definitions from a text file in persistent storage into three static lists, one per
 * mode. On a first run, FirstStart creates the localFiles folder, deletes any old copy and copies
 * the packaged file in. LoadLevels then splits the file on newlines and sorts each line by its
 * first character. The lists are static, so every LoadLevels call adds to the same shared lists.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{       
	public static List<OneClassicLevel> classicLevelsList = new List<OneClassicLevel> ();
	public static List<OneYummyLevel> yummyLevelsList = new List<OneYummyLevel> ();
	public static List<OneMovingLevel> movingLevelsList = new List<OneMovingLevel> ();
	string[] levelsStrings;
	public static class everythingKindOfModes
	{
		/// <summary>
		/// This matches lines that start with '2' and a typeOfThisLevel of 2.
		/// </summary>
		public const int moving = 2;
	}
	private string fileName = "BunLevels.dat";

	public IEnumerator FirstStart ()
	{  
		if (!Directory.Exists (GetPath (string.Empty)))
			Directory.CreateDirectory (GetPath (string.Empty));
		if (File.Exists (GetPath (fileName)))
			File.Delete (GetPath (fileName));
		yield return CopyLevelFiles ();  
		yield return null;
	}   
	public void LoadLevels ()
	{  
		if (File.Exists (GetPath (fileName)) == false) {
			throw new Exception ("FILE CONTAINING LEVELS IS MISSING!");			
		}
		string readFile = File.ReadAllText (GetPath (fileName));
		levelsStrings = readFile.Split ("\n" [0]);
		// Length - 1 skips the piece after the last newline: "0a\n1b\n" splits into three pieces,
		// and the third is empty.
		for (int i = 0; i < levelsStrings.Length - 1; i++) {
			// A line starting with any other character adds nothing.
			if (levelsStrings [i] [0] == '0' || levelsStrings [i] [0] == 0) {
				classicLevelsList.Add (new OneClassicLevel (levelsStrings [i]));
			} else if (levelsStrings [i] [0] == '1' || levelsStrings [i] [0] == 1) {
				yummyLevelsList.Add (new OneYummyLevel (levelsStrings [i]));
			} else if (levelsStrings [i] [0] == '2' || levelsStrings [i] [0] == 2) {
				movingLevelsList.Add (new OneMovingLevel (levelsStrings [i]));
			}
		}
	}


	//PATHS
	private IEnumerator CopyLevelFiles ()
	{
		WWW w = new WWW (GetFirstPath (fileName));
		yield return w;
		File.WriteAllBytes (GetPath (fileName), w.bytes);
		w.Dispose ();
		w = null;
		yield return null;
	}
	public static string GetFirstPath (string file)
	{
		// A jar:file URL into the packaged assets folder, read with WWW, because File can't open
		// it directly.
		return "jar:file://" + Application.dataPath + "!/assets/" + file;
	}
	public static string GetPath (string file)
	{
        return Application.persistentDataPath + "/" + "localFiles" + "/" + file;
	}	
}

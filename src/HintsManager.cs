using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;

/// <summary>
/// Counts the player's hints, adds one each time the timer runs out while there are fewer than the
/// maximum, and reads the solution of every level from the hints file.
/// </summary>
public class HintsManager : MonoBehaviour
{
    public GameFlowManager GFM;
    public TextMeshPro timerText;

    public int currentHintCount;
    public int maximumHintCount = 5;
    public int timeFromStart; // seconds counted toward the next hint
    public int secondsForNewHint = 300;

    // the solution of each level, in the order of the levels file
    public List<List<MovesHistory>> classicHints = new List<List<MovesHistory>>();
    public List<List<MovesHistory>> yummyHints = new List<List<MovesHistory>>();
    public List<List<MovingMovesHistory>> movingHints = new List<List<MovingMovesHistory>>();

    private string fileName = "BunHints.dat";

    public IEnumerator FirstStart()
    {
        if (File.Exists(LevelManager.GetPath(fileName)))
            File.Delete(LevelManager.GetPath(fileName));
        WWW w = new WWW(LevelManager.GetFirstPath(fileName));
        yield return w;
        File.WriteAllBytes(LevelManager.GetPath(fileName), w.bytes);
        w.Dispose();
    }

    /// <summary>
    /// A line is the mode, then a triple a step: two digits the tile's gameId, one the direction
    /// (in moving levels id 42 walks the character that many tiles).
    /// </summary>
    public void LoadHints()
    {
        string[] lines = File.ReadAllText(LevelManager.GetPath(fileName)).Split('\n');
        for (int i = 0; i < lines.Length - 1; i++)
        {
            string line = lines[i];
            if (line[0] == '2')
            {
                List<MovingMovesHistory> solution = new List<MovingMovesHistory>();
                for (int c = 1; c + 2 < line.Length; c += 3)
                {
                    solution.Add(new MovingMovesHistory(Number(line, c), line[c + 2] - '0'));
                }
                movingHints.Add(solution);
            }
            else
            {
                List<MovesHistory> solution = new List<MovesHistory>();
                for (int c = 1; c + 2 < line.Length; c += 3)
                {
                    solution.Add(new MovesHistory(Number(line, c), line[c + 2] - '0'));
                }
                if (line[0] == '0')
                    classicHints.Add(solution);
                else
                    yummyHints.Add(solution);
            }
        }
    }

    private static int Number(string line, int at)
    {
        return (line[at] - '0') * 10 + line[at + 1] - '0';
    }

    /// <summary>
    /// Runs for the whole game, a second at a time.
    /// </summary>
    public IEnumerator HintsTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (currentHintCount < maximumHintCount)
            {
                timeFromStart++;
                if (timeFromStart >= secondsForNewHint)
                {
                    timeFromStart = 0;
                    currentHintCount++;
                    GFM.SaveHintsCount();
                    GFM.UIM.RefreshHintsCount();
                }
            }
            UpdateTimerPublic();
        }
    }

    public void UpdateTimerPublic()
    {
        if (currentHintCount >= maximumHintCount)
        {
            timerText.text = string.Empty;
            return;
        }
        int secondsLeft = secondsForNewHint - timeFromStart;
        timerText.text = GFM.LcM.NextHint + " " + secondsLeft / 60 + ":" + (secondsLeft % 60).ToString("00");
    }

    /// <summary>
    /// The hint on the end tile of every tenth level.
    /// </summary>
    public void AddHintIfTenthLevel()
    {
        if ((GFM.GM.thisLevelID + 1) % 10 != 0)
        {
            return;
        }

        Save save = SaveManager.ReturnSaveFile();
        switch (GFM.GM.typeOfThisLevel)
        {
            case 0:
                save.classicHintsCollected++;
                break;
            case 1:
                save.yummyHintsCollected++;
                break;
            case 2:
                save.movingHintsCollected++;
                break;
        }
        currentHintCount++;
        GFM.SaveHintsCount();
        GFM.UIM.RefreshHintsCount();
    }
}

/*
 * Process-wide singleton that holds the save data, loaded when the instance is built, and the best
 * replay recorded for each stage in an in-memory dictionary.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public sealed class Game
{
    private SaveData saveData = new SaveData();
    private Dictionary<int, ReplayData> replayData = new Dictionary<int, ReplayData>();

    private Game()
    {
        saveData.Load();
		
		Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");
    }

    private static Game instance = new Game();

    /// <summary>
    /// Builds an instance only when none exists; the static initializer has already made one, so
    /// this does not reload save data.
    /// </summary>
    public static void Initialize()
    {
        if (instance == null)
        {
            instance = new Game();
        }
    }

    public static Game Instance
    {
        get { return instance; }
    }

    public bool isLoaded
    {
        get { return this.saveData.isLoaded; }
    }

    public SaveData SaveData
    {
        get { return this.saveData; }
    }

    public Dictionary<int, ReplayData> ReplayData
    {
        get { return this.replayData; }
    }

    public bool TryRefreshScore(int stage, int score, bool completed, BitArray achievements)
    {
        return this.saveData.TryRefreshSaveData(stage, score, completed, achievements);
    }

    /// <summary>
    /// Keeps one replay per stage and replaces the stored one when the new score is equal or
    /// higher: with 100 stored, a new 100 replaces it and a new 90 is dropped.
    /// </summary>
    public void SetReplayData(int stage, ReplayData data)
    {
        if (this.replayData.ContainsKey(stage))
        {
            if (this.replayData[stage].Score <= data.Score)
            {
                this.replayData[stage] = data;
            }
        }
        else
        {
            this.replayData[stage] = data;
        }
    }

    /// <summary>
    /// Enables or disables all four orientations together, then hands orientation control to
    /// auto-rotation.
    /// </summary>
    public void Autorotate(bool autorotation) {
        Screen.autorotateToPortrait = autorotation;
        Screen.autorotateToPortraitUpsideDown = autorotation;
        Screen.autorotateToLandscapeLeft = autorotation;
        Screen.autorotateToLandscapeRight = autorotation;
        
        Screen.orientation = ScreenOrientation.AutoRotation;
    }
}

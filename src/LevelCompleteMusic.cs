/*
 * Starts this music when the game manager reports the level completed, and stops it when the level
 * manager starts loading.
 */
using System;
using UnityEngine;

public class LevelCompleteMusic : LevelMusic
{
    public override void Start()
    {
        base.Start();
        GameManager.Instance.Completed += OnLevelComplete;
        LevelManager.Instance.Loading += OnLevelLoading;
    }
 
    private void OnLevelComplete(object sender, EventArgs e)
    {
       SetPlaying(true);
    }

    private void OnLevelLoading(object sender, EventArgs e)
    {
       SetPlaying(false);
    }
}

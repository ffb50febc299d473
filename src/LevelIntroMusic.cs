/*
 * Plays this music as soon as the component starts, then stops it when the game manager raises
 * Started.
 */
using System;
using UnityEngine;

public class LevelIntroMusic : LevelMusic
{
    public override void Start()
    {
        base.Start();
        GameManager.Instance.Started += OnLevelStarted;
        SetPlaying(true);
    }
 
    private void OnLevelStarted(object sender, EventArgs e)
    {
       SetPlaying(false);
    }
}

/*
 * Starts this music when the game manager raises Failed; nothing here stops it again.
 */
using System;
using UnityEngine;

public class LevelFailedMusic : LevelMusic
{
    public override void Start()
    {
        base.Start();
        GameManager.Instance.Failed += OnLevelFailed;
    }
 
    private void OnLevelFailed(object sender, EventArgs e)
    {
       SetPlaying(true);
    }
}

/*
 * Serializable boss chat: script lines paired by index with ChatTurn speakers.
 */
using UnityEngine;
using System;

[Serializable]
public class BossChat
{
    public string boss;
    public string[] scripts;
    public ChatTurn[] sequence; // for each scripts
}

public enum ChatTurn
{
    Player,
    Boss,
}

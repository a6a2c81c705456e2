/*
 * Serializable holder for a list of code strings and a list of integer rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class RedeemCodeJson
{
    public List<string> code = new List<string>();
    public List<int> reward = new List<int>();
}

/*
 * Serializable holder that switches a group of UI objects together: Deactive hides the level bar,
 * high score, text group and buttons and shows the boss text, and Active does the reverse.
 */
using UnityEngine;
using System;

[Serializable]
public class WorldBossHideObject
{
	public GameObject levelBar, highScore, groupText, groupTextBoss;
	public GameObject[] buttons;

	public void Deactive()
	{
		levelBar.SetActive (false);
		highScore.SetActive (false);
		groupText.SetActive (false);
		groupTextBoss.SetActive (true);
		foreach (var button in buttons) {
			button.SetActive(false);
		}
	}

	public void Active()
	{
		levelBar.SetActive (true);
		highScore.SetActive (true);
		groupText.SetActive (true);
		groupTextBoss.SetActive (false);
		foreach (var button in buttons) {
			button.SetActive(true);
		}
	}
}

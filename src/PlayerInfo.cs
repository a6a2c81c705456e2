/*
 * Keeps the player's currencies, scores and upgrade tables in a Unity component and writes each
 * change through to the Profile store. Init must run before anything else, because it loads
 * balances and high scores from Profile and resets the per-run scores. Each Add or Sub method
 * changes the in-memory value and saves it, and most of them post UpdateUIPlayerInfo so that
 * listeners refresh. The high-score setters act only on a higher score. They save it and submit it
 * through PlayFabsControl when an instance exists; the weekly and event setters also pass a
 * callback that reloads that leaderboard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using ObserverFramework;

public class PlayerInfo : MonoBehaviour
{
    /// <summary>
    /// The anti-cheat obscured types keep their values encoded in memory, while +=, -= and
    /// comparisons work as they do on plain numbers.
    /// </summary>
    public ObscuredLong itemScore { get; set; }
    public ObscuredLong killScore { get; set; }
    public ObscuredLong enemyKilled { get; set; }
    /// <summary>
    /// Like killScore, enemyKilled and itemScore, this is set to zero by Init rather than loaded
    /// from Profile.
    /// </summary>
    public float score { get; set; }
    public ObscuredInt experience { get; set; }
    public ObscuredInt coin { get; set; }
    public ObscuredInt networth { get; set; }
    public ObscuredInt highScore { get; set; }
    public ObscuredInt highScoreWeekly { get; set; }
    public ObscuredInt highScoreDaily { get; set; }
    public ObscuredInt highScoreEvent { get; set; }
    public ObscuredInt gem { get; set; }
    public ObscuredInt key { get; set; }
    public ObscuredInt energy { get; set; }

    /// <summary>
    /// AddReward increments this and stores it in PlayerPrefs, while Init reloads it from
    /// Profile.CurrentReward.
    /// </summary>
    public int currentReward = 0;
    /// <summary>
    /// InitUpgradeWeapons recreates this with Main, Side, Turret and Armor keys, each mapped to
    /// null.
    /// </summary>
    public Dictionary<WeaponEnum, Weapon> upgradeWeaponsInfo;

    public Dictionary<ItemEnum, UpgradeItemInfo> upgradeItemsInfo;

    public Dictionary<ItemEnum, int> levelItems;
    public void AddKey(int key)
    {
        this.key += key;
        Profile.Instance.SaveObscured("Key", this.key);       
        this.PostEvent(EventID.UpdateUIPlayerInfo);
    }

    public void AddEnergy(int energy)
    {
        // Clamps energy at 5. For example, with energy 3, adding 4 gives 5 - 3 = 2, so energy
        // becomes 5; adding 1 gives 4.
        this.energy += (energy <= (5 - this.energy) ? energy : (5 - this.energy));
        Profile.Instance.SaveObscured("Energy", this.energy);
    }

    public void AddGem(int gem)
    {
        this.gem += gem;
        Profile.Instance.SaveObscured("Gem", this.gem);
        this.PostEvent(EventID.UpdateUIPlayerInfo);
    }
    public void SaveNetWorth()
    {
        Profile.Instance.SaveNetWorth(networth);
    }
    /// <summary>
    /// Coins from an exchange raise coin but not networth. isSave controls only the net-worth save;
    /// the coin total is saved either way.
    /// </summary>
    public void AddCoin(int coin, bool isSave = true, bool exchange = false)
    {
        this.coin += coin;
        if(!exchange)
        {
            networth += coin;
        }
        Profile.Instance.SaveCoin(this.coin);
        if (isSave)
        {
            Profile.Instance.SaveNetWorth(networth);
        }
        this.PostEvent(EventID.UpdateUIPlayerInfo);
    }
    public void SubKey(int key)
    {
        this.key -= key;
        Profile.Instance.SaveObscured("Key", this.key);        
        this.PostEvent(EventID.UpdateUIPlayerInfo);
    }

    public void SubEnergy(int energy)
    {
        this.energy -= energy;
        Profile.Instance.SaveObscured("Energy", this.energy);
    }

    public void SubGem(int gem)
    {
        this.gem -= gem;
        Profile.Instance.SaveObscured("Gem", this.gem);
        this.PostEvent(EventID.UpdateUIPlayerInfo);
    }

    /// <summary>
    /// networth is left unchanged, so spending coins never lowers it.
    /// </summary>
    public void SubCoin(int coin, bool isSave = true)
    {
        this.coin -= coin;
        Profile.Instance.SaveCoin(this.coin);
        this.PostEvent(EventID.UpdateUIPlayerInfo);
    }

    public void SetHighScore(int Score, bool isSave = true)
    {
        // An equal score also returns early. With highScore 500, a Score of 500 does nothing,
        // while 600 shows the notice and is stored.
        if (highScore >= Score)
            return;
        if (NotifyInfo.Instance)
        {
            NotifyInfo.Instance.SetInfo("Congrats! You got", "new highscore", ".", true,true);
        }
        highScore = Score;
        if (isSave)
        {
            Profile.Instance.SaveObscured("HighScore", Score);           
            if(PlayFabsControl.s_Instance)
            {
                PlayFabsControl.s_Instance.SubmitStatic(PlayFabsControl.HIGH_SCORE_KEY, Score,null);
            }
        }

        // This runs even when isSave is false. Any exception is only logged as a warning, so a
        // failing game service does not stop the caller.
        try
        {
            Plugin.GameServiceController.instance.ReportLeaderboardScore((long)Score);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.ToString());
        }
    }

    /// <summary>
    /// Unlike SetHighScore, this overwrites the score without comparing, so a lower score replaces
    /// a higher one. It also skips the PlayFab submission.
    /// </summary>
    public void RestoreHighScore(int score)
    {
        if (NotifyInfo.Instance)
        {
            NotifyInfo.Instance.SetInfo("Congrats! You got", "new highscore", ".", true, true);
        }
        highScore = score;
        Profile.Instance.SaveObscured("HighScore", score);
        try
        {
            Plugin.GameServiceController.instance.ReportLeaderboardScore((long)score);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.ToString());
        }
    }
    /// <summary>
    /// Passed as the SubmitStatic callback, so it runs only in a path where s_Instance was already
    /// checked.
    /// </summary>
    void ReloadWeeklyLeaderboard()
    {
        PlayFabsControl.s_Instance.GetLeaderBoardDataByType(PlayFabsControl.HIGH_SCORE_WEEKLY_KEY, 1);
    }
    void ReloadEventLeaderboard()
    {
        PlayFabsControl.s_Instance.GetLeaderBoardDataByType(PlayFabsControl.HIGH_SCORE_EVENT_KEY, 3);
    }
    public void SetHighScoreWeekly(int Score, bool isSave = true)
    {
        if (highScoreWeekly >= Score)
            return;
        if (NotifyInfo.Instance)
        {
            NotifyInfo.Instance.SetInfo("Congrats! You got", "new Weekly highscore", ".", true, true);
        }
        highScoreWeekly = Score;
        if (isSave)
        {
            Profile.Instance.SaveObscured("HighscoreWeekly", Score);
            if (PlayFabsControl.s_Instance)
            {
                PlayFabsControl.s_Instance.SubmitStatic(PlayFabsControl.HIGH_SCORE_WEEKLY_KEY, Score, ReloadWeeklyLeaderboard);
            }
        }
    }

    /// <summary>
    /// Daily and event records show no notice, unlike the overall and weekly records.
    /// </summary>
    public void SetHighScoreDaily(int Score, bool isSave = true)
    {
        if (highScoreDaily >= Score)
            return;
        highScoreDaily = Score;
        if (isSave)
        {
            Profile.Instance.SaveObscured("ScoreDaily", Score);
            if (PlayFabsControl.s_Instance)
            {
                PlayFabsControl.s_Instance.SubmitStatic(PlayFabsControl.HIGH_SCORE_DAILY_KEY, Score, null);
            }
        }
    }

    public void SetHighScoreEvent(int Score, bool isSave = true)
    {
        if (highScoreEvent >= Score)
            return;
        highScoreEvent = Score;
        if (isSave)
        {
            Profile.Instance.SaveObscured("EventScore", Score);
            if (PlayFabsControl.s_Instance)
            {
                PlayFabsControl.s_Instance.SubmitStatic(PlayFabsControl.HIGH_SCORE_EVENT_KEY, Score, ReloadEventLeaderboard);
            }
        }
    }

    public void AddReward(string mess1, string mess2)
    {
        currentReward++;
        PlayerPrefs.SetInt("CurrentReward", currentReward);
    }

    /// <summary>
    /// Balances come from Profile before the upgrade tables are rebuilt. Calling this again
    /// discards any values not yet saved.
    /// </summary>
    public void Init()
    {
        coin = Profile.Instance.Coin;
        networth = Profile.Instance.netWorth;
        gem = Profile.Instance.Gem;
        key = Profile.Instance.Key;
        energy = Profile.Instance.Energy;
        currentReward = Profile.Instance.CurrentReward;

        killScore = 0;
        enemyKilled = 0;
        itemScore = 0;
        score = 0;
        experience = Profile.Instance.Experience;
        highScore = Profile.Instance.HighScore;
        highScoreWeekly = Profile.Instance.HighScore_Weekly;
        highScoreDaily = Profile.Instance.HighScore_Daily;
        highScoreEvent = Profile.Instance.HighScore_Event;
        InitUpgradeWeapons();
        InitLevelItems();

    }

    private void InitUpgradeWeapons()
    {
        upgradeWeaponsInfo = new Dictionary<WeaponEnum, Weapon>();
        upgradeWeaponsInfo.Add(WeaponEnum.Main, null);
        upgradeWeaponsInfo.Add(WeaponEnum.Side, null);
        upgradeWeaponsInfo.Add(WeaponEnum.Turret, null);
        upgradeWeaponsInfo.Add(WeaponEnum.Armor, null);
    }

    private void InitLevelItems()
    {
        // levelItems takes whatever dictionary Profile.ListLevel returns.
        levelItems = Profile.Instance.ListLevel;
    }
}

/*
 * Keeps the mystery-item count in ObscuredPrefs and copies it onto the main-menu lucky badge.
 * SubCountMystery reads the count, lowers it by one and writes it back through SaveCountMystery,
 * so the badge stays in step.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MysteryData : MonoBehaviour
{
    public const string KEY_COUNT_BOOST = "CountBoost";
    public const string KEY_COUNT_Magnet = "CountMagnet";
    public const string KEY_COUNT_Mulfactor = "CountMulfactor";
    public const string KEY_COUNT_MYSTERY = "CountMystery";

    public static void SaveCountMystery(int value)
    {
        ObscuredPrefs.SetInt(KEY_COUNT_MYSTERY, value);
        // The badge update is skipped when no MainMenu instance exists, so saving still works in
        // other scenes. A count of zero or less hides both the star and the text.
        if (MainMenu.Instance)
        {
            MainMenu.Instance.objStarLucky.SetActive(value > 0);
            MainMenu.Instance.textLuckyCount.text = value.ToString();
            MainMenu.Instance.textLuckyCount.gameObject.SetActive(value > 0);
        }
    }

    public static int GetCountMystery()
    {
        int countItem = ObscuredPrefs.GetInt(KEY_COUNT_MYSTERY, 0);
        return countItem;
    }

    public static void SubCountMystery()
    {
        int countItem = ObscuredPrefs.GetInt(KEY_COUNT_MYSTERY, 0);
        countItem--;
        SaveCountMystery(countItem);
    }
}

/*
 * Keeps the game's saved data in PlayerPrefs: a high-score table in the static rankList, plus
 * gold, the sound switch, the chosen car and the bought-car mask. Init must run before rankList is
 * used, since it rebuilds the list from rankCount and the numbered rankName/rankScore keys.
 * addScore puts a score at its place in highest-first order, trims the list to MAX_RANK and calls
 * save, which writes every entry back. The other properties read or write PlayerPrefs directly on
 * each access.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 本地存档，保存在 PlayerPrefs 中
/// </summary>
public class LocalDB
{
    public const int MAX_RANK = 10;
    public static List<RankObj> rankList = new List<RankObj>();

    public static void Init()
    {
        rankList.Clear();
        int count = PlayerPrefs.GetInt("rankCount", 0);
        for (int i = 0; i < count; i++)
        {
            rankList.Add(new RankObj(PlayerPrefs.GetString("rankName" + i), PlayerPrefs.GetInt("rankScore" + i)));
        }
    }

    public static void save()
    {
        PlayerPrefs.SetInt("rankCount", rankList.Count);
        for (int i = 0; i < rankList.Count; i++)
        {
            PlayerPrefs.SetString("rankName" + i, rankList[i].name);
            PlayerPrefs.SetInt("rankScore" + i, rankList[i].score);
        }
        PlayerPrefs.Save();
    }

    public static void addScore(string name, int score)
    {
        int i = 0;
        while (i < rankList.Count && rankList[i].score >= score) i++;
        rankList.Insert(i, new RankObj(name, score));
        if (rankList.Count > MAX_RANK) rankList.RemoveAt(MAX_RANK);
        save();
    }

    public static int gold
    {
        get { return PlayerPrefs.GetInt("gold", 0); }
        set { PlayerPrefs.SetInt("gold", value); }
    }

    public static bool soundOff
    {
        get { return PlayerPrefs.GetInt("soundOff", 0) == 1; }
        set { PlayerPrefs.SetInt("soundOff", value ? 1 : 0); }
    }

    public static int selectCar
    {
        get { return PlayerPrefs.GetInt("selectCar", 0); }
        set { PlayerPrefs.SetInt("selectCar", value); }
    }

    //第 i 位表示第 i 辆车已购买
    public static int unlockCar
    {
        // The default 1 sets only bit 0, so car 0 counts as bought.
        get { return PlayerPrefs.GetInt("unlockCar", 1); }
        set { PlayerPrefs.SetInt("unlockCar", value); }
    }
}

public class RankObj
{
    public string name;
    public int score;

    public RankObj(string name, int score)
    {
        this.name = name;
        this.score = score;
    }
}

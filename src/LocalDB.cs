using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's saved data: gold, the cars bought and the one selected, sound off and the rank
/// list. Init reads it from PlayerPrefs once a run; save writes it back.
/// </summary>
public static class LocalDB
{
    public class Rank
    {
        public string name;
        public int score;
    }

    public const int MAX_RANK = 10;
    public static int gold;
    public static int selectCar;
    public static bool soundOff;
    /// <summary>One bit a car; the first car is always owned.</summary>
    public static int boughtCars = 1;
    /// <summary>Best first, at most MAX_RANK entries; null until Init.</summary>
    public static List<Rank> rankList;

    public static void Init()
    {
        if (rankList != null)
            return;
        gold = PlayerPrefs.GetInt("gold");
        selectCar = PlayerPrefs.GetInt("selectCar");
        soundOff = PlayerPrefs.GetInt("soundOff") == 1;
        boughtCars = PlayerPrefs.GetInt("boughtCars", 1) | 1;
        rankList = new List<Rank>();
        for (int i = 0; i < PlayerPrefs.GetInt("rankCount"); i++)
            rankList.Add(new Rank { name = PlayerPrefs.GetString("rankName" + i), score = PlayerPrefs.GetInt("rankScore" + i) });
    }

    public static void save()
    {
        PlayerPrefs.SetInt("gold", gold);
        PlayerPrefs.SetInt("selectCar", selectCar);
        PlayerPrefs.SetInt("soundOff", soundOff ? 1 : 0);
        PlayerPrefs.SetInt("boughtCars", boughtCars);
        PlayerPrefs.SetInt("rankCount", rankList.Count);
        for (int i = 0; i < rankList.Count; i++)
        {
            PlayerPrefs.SetString("rankName" + i, rankList[i].name);
            PlayerPrefs.SetInt("rankScore" + i, rankList[i].score);
        }
        PlayerPrefs.Save();
    }

    public static bool IsBought(int car)
    {
        return (boughtCars >> car & 1) != 0;
    }

    /// <summary>Adds the score in its place, best first, keeps the top ten and saves.</summary>
    public static void addScore(string name, int score)
    {
        rankList.Add(new Rank { name = name, score = score });
        rankList = rankList.OrderByDescending(r => r.score).Take(MAX_RANK).ToList();
        save();
    }
}

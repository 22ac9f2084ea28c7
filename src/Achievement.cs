/*
 * Keeps the game's achievements: each holds an id, English and Turkish names and descriptions, and
 * an unlocked flag saved in PlayerPrefs under "achievement:" plus its id. GenerateAchievements
 * builds the fixed table of eight entries and loads each flag. Get and SaveAchievements read the
 * static all array, so GenerateAchievements must run before either or they throw on null. Achieve
 * marks an entry, records it as last, resets two static AchievementPanel fields, saves it and,
 * unless told not to, passes it to SteamScript.
 */
using UnityEngine;

public class Achievement
{
    public string id;

    public string nameEN;
    public string nameTR;
    public string descEN;
    public string descTR;

    /// <summary>
    /// Loaded as true only when the stored PlayerPrefs value is exactly 1.
    /// </summary>
    public bool isAchieved;

    /// <summary>
    /// Acts only while the entry is still locked, so repeated calls do not reset the panel fields
    /// again or re-send to Steam. Passing blockSteam true saves the unlock locally only.
    /// </summary>
    public void Achieve(bool blockSteam = false)
    {
        if (!isAchieved)
        {
            isAchieved = true;
            // The most recent unlock is what GetLast returns afterwards.
            last = this;

            // Both AchievementPanel fields are reset on every fresh unlock, before the value is
            // saved.
            AchievementPanel.timer = 0;
            AchievementPanel.set = false;

            // This key must match the one GenerateAchievements reads and Disachieve deletes.
            PlayerPrefs.SetInt("achievement:" + id, 1);
            if (!blockSteam)
                SteamScript.UnlockAchievement(this);
        }
    }

    /// <summary>
    /// Deleting the key makes the next load fall back to the default 0, which reads as locked.
    /// Neither last nor Steam is touched here.
    /// </summary>
    public void Disachieve()
    {
        isAchieved = false;
        PlayerPrefs.DeleteKey("achievement:" + id);
    }

    /// <summary>
    /// Null until GenerateAchievements runs; each call replaces it with new instances, so older
    /// references stop matching what Get returns.
    /// </summary>
    public static Achievement[] all;

    public static Achievement GetLast()
    {
        return last;
    }

    public static Achievement last;

    public static void GenerateAchievements()
    {
        // The array size and the loop count are both 8 and must stay equal to the number of
        // entries filled below.
        Achievement[] achievements = new Achievement[8];

        for (int i = 0; i < 8; i++)
        {
            achievements[i] = new Achievement();
        }

        var id = beatStory;
        achievements[0].id = id;
        achievements[0].nameEN = "Complete Story";
        achievements[0].nameTR = "Hikayeyi Tamamla";
        achievements[0].descEN = "Beat story mode";
        achievements[0].descTR = "Hikaye modunu kazan";
        // A missing key gives the default 0, so an achievement never saved starts locked.
        achievements[0].isAchieved = PlayerPrefs.GetInt("achievement:" + id, 0) == 1;

        id = closeFriend;
        achievements[1].id = id;
        achievements[1].nameEN = "A Close Friend";
        achievements[1].nameTR = "Yakın Arkadaş";
        achievements[1].descEN = "Become friends with a special someone by talking to them a lot";
        achievements[1].descTR = "Özel biriyle bolca konuşarak arkadaş olun";
        achievements[1].isAchieved = PlayerPrefs.GetInt("achievement:" + id, 0) == 1;

        id = noviceMagician;
        achievements[2].id = id;
        achievements[2].nameEN = "Novice Magician";
        achievements[2].nameTR = "Acemi Büyücü";
        achievements[2].descEN = "Spend 10 soul points on magic";
        achievements[2].descTR = "Büyüye 10 ruh puanı harcayın";
        achievements[2].isAchieved = PlayerPrefs.GetInt("achievement:" + id, 0) == 1;

        id = masterMagician;
        achievements[3].id = id;
        achievements[3].nameEN = "Master Magician";
        achievements[3].nameTR = "Usta Büyücü";
        achievements[3].descEN = "Learn all the magic skills";
        achievements[3].descTR = "Bütün büyü yeteneklerini öğrenin";
        achievements[3].isAchieved = PlayerPrefs.GetInt("achievement:" + id, 0) == 1;

        id = soulIsland;
        achievements[4].id = id;
        achievements[4].nameEN = "Soul Island";
        achievements[4].nameTR = "Ruh Adası";
        achievements[4].descEN = "Find a magical island only visible to those with deep souls";
        achievements[4].descTR = "Sadece derin bir ruhu olanlara görünür olan büyülü bir ada keşfedin";
        achievements[4].isAchieved = PlayerPrefs.GetInt("achievement:" + id, 0) == 1;

        id = fisherman;
        achievements[5].id = id;
        achievements[5].nameEN = "Fisherman";
        achievements[5].nameTR = "Balıkçı";
        achievements[5].descEN = "Catch 50 fish";
        achievements[5].descTR = "50 balık yakalayın";
        achievements[5].isAchieved = PlayerPrefs.GetInt("achievement:" + id, 0) == 1;

        id = beatCoopSingle;
        achievements[6].id = id;
        achievements[6].nameEN = "Single Player Random";
        achievements[6].nameTR = "Tek Başına Rastgele Mod";
        achievements[6].descEN = "Beat random mode with only one player";
        achievements[6].descTR = "Rastgele modu sadece tek kişiyle kazanın";
        achievements[6].isAchieved = PlayerPrefs.GetInt("achievement:" + id, 0) == 1;

        id = beatCoopMulti;
        achievements[7].id = id;
        achievements[7].nameEN = "Multiplayer Random";
        achievements[7].nameTR = "Çok Oyunculu Rastgele";
        achievements[7].descEN = "Beat random mode with more than one players";
        achievements[7].descTR = "Rastgele modu birden fazla oyuncuyla kazanın";
        achievements[7].isAchieved = PlayerPrefs.GetInt("achievement:" + id, 0) == 1;

        all = achievements;
    }

    /// <summary>
    /// Linear search by string equality; an unknown id returns null, so callers must check.
    /// Example: Get(Achievement.fisherman) returns all[5].
    /// </summary>
    public static Achievement Get(string id)
    {
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].id == id)
                return all[i];
        }
        return null;
    }

    /// <summary>
    /// Locked entries are written as 0 instead of having their key deleted as in Disachieve; both
    /// read back as locked.
    /// </summary>
    public static void SaveAchievements()
    {
        for (int i = 0; i < all.Length; i++)
        {
            PlayerPrefs.SetInt("achievement:" + all[i].id, all[i].isAchieved ? 1 : 0);
        }
    }

    /// <summary>
    /// Each constant is both an entry's id and its PlayerPrefs key suffix, e.g.
    /// "achievement:beatStory".
    /// </summary>
    public const string beatStory = "beatStory";
    public const string closeFriend = "closeFriend";
    public const string noviceMagician = "noviceMagician";
    public const string masterMagician = "masterMagician";
    public const string soulIsland = "soulIsland";
    public const string fisherman = "fisherman";
    public const string beatCoopSingle = "beatCoopSingle";
    public const string beatCoopMulti = "beatCoopMulti";
}

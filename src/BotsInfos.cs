/*
 * Holds the name and avatar pools and the per-personality tuning table for bots, and hands out
 * random identities. GetBotInfo picks a gender with even odds and draws a name and an avatar from
 * the matching lists. Each drawn entry is removed, so later bots get different ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class BotsInfos : MonoBehaviour
{
    public List<string> femaleNames = new List<string>() {"Mary", "Linda", "Elizabeth", "Jennifer", "Susan", "Margaret", "Lisa", "Helen",
    "Sarah", "Ruth", "Lillian", "Anna", "Ashley", "Camila", "Sophie", "Molly"};
    public List<string> maleNames = new List<string>() { "James", "John", "Robert", "David", "Richard", "Adrian", "Thomas", "Nolan", "Alex", "Eric"};
    public List<Sprite> femaleAvatars = new List<Sprite>();
    public List<Sprite> maleAvatars = new List<Sprite>();

    /// <summary>
    /// Arguments follow the BotParameters constructor order, so for example Agressor has maxDelay 4
    /// and raise factors from 3 to 9. Bot reads this list by the cast BotType value, so entry order
    /// matters.
    /// </summary>
    public List<BotParameters> botParams = new List<BotParameters>() { new BotParameters(BotType.Botanick, 6, 0.7f, 0.3f, 0, 0.35f, 0.35f, 0.4f, 0.15f, 1, 4, 0.2f),
                                                                            new BotParameters(BotType.Agressor, 4, 0.8f, 0.4f, 0, 0.4f, 0.45f, 0.2f, 0.2f, 3, 9, 0.2f),
                                                                            new BotParameters(BotType.Tight, 5, 0.7f, 0.3f, 0, 0.35f, 0.3f, 0.3f, 0.25f, 2, 6, 0.2f),
                                                                            new BotParameters(BotType.CheckMan, 5, 0.65f, 0.3f, 0, 0.4f, 0.3f, 0.25f, 0.2f, 1, 4.5f, 0.2f),
                                                                            new BotParameters(BotType.Fish, 6, 0.65f, 0.2f, 0, 0.35f, 0.35f, 0.4f, 0.15f, 1, 4, 0.2f),
                                                                            new BotParameters(BotType.BluffMan, 4, 0.75f, 0.45f, 0, 0.35f, 0.45f, 0.15f, 0.15f, 4, 10, 0.2f)};

    public BotInfo GetBotInfo()
    {
        BotInfo botInfo = new BotInfo();

        // Range(0, 2) yields 0 or 1, so each gender has an even chance.
        botInfo.isMale = Random.Range(0, 2) == 1 ? true : false;

        return GetInfo(botInfo, botInfo.isMale ? maleNames : femaleNames, botInfo.isMale ? maleAvatars : femaleAvatars);
    }

    BotInfo GetInfo(BotInfo botInfo, List<string> names, List<Sprite> avatars)
    {
        int id = Random.Range(0, names.Count);
        botInfo.name = names[id];
        // Removing the entry consumes it; once a list is empty, Range(0, 0) returns 0 and indexing
        // the empty list throws.
        names.RemoveAt(id);

        id = Random.Range(0, avatars.Count);
        botInfo.avatar = avatars[id];
        avatars.RemoveAt(id);

        return botInfo;
    }
}

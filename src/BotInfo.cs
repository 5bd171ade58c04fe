/*
 * One bot's sex, display name and avatar sprite.
 */
using UnityEngine;

public class BotInfo
{
    public bool isMale;
    public string name;
    public Sprite avatar;
}

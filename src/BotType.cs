/// <summary>
/// The bot styles, in the order of BotsInfos.botParams.
/// </summary>
public enum BotType
{
    Botanick,
    Agressor,
    Tight,
    CheckMan,
    Fish,
    BluffMan
}

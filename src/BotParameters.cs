using UnityEngine;

/// <summary>
/// This holds one bot style's tuning. Bot.Awake copies these values over its own fields for the
/// type it picked.
/// </summary>
[System.Serializable]
public class BotParameters{
	public BotType botType;
	public float maxDelay = 4;
	public float foldDangerLevel = 0.7f; // if danger level is more than its value, max chance to fold
	public float callDangerLevel = 0.3f; // if danger level is more than its value, max chance to call, but can fold and raise
	public float raiseDangerLevel = 0.15f; // if danger level is more than its value, max chance to raise, but can call and fold

	public float curCombinationKoef = 0.25f; // the influence of combination that has the bot now
	public float possibleCombinationKoef = 0.35f; // the influence of possible bot combination
	public float highBetKoef = 0.25f; // the influence of the high bet
	public float stageKoef = 0.25f; // the influence of stage
	/// <summary>
	/// These are not public, so Unity does not serialize them and the constructor leaves them at
	/// these defaults.
	/// </summary>
	float chanceToNotFold = 0.1f; // chance to not fold even in bad situations;
	float chanceToCheck = 0.95f; // chance to check instead of folding when no bet has to be matched;
	public float minRaiseKoef = 1;
	public float maxRaiseKoef = 3;
	public float chanceToCharacterStep = 0.2f;

	/// <summary>
	/// BotsInfos passes these arguments by position, so the parameter order must stay as it is.
	/// </summary>
	public BotParameters (BotType botType, float maxDelay = 4, float foldDangerLevel = 0.7f, float callDangerLevel = 0.3f, float raiseDangerLevel = 0.15f, 
		float curCombinationKoef = 0.25f, float possibleCombinationKoef = 0.35f, float highBetKoef = 0.25f, float stageKoef = 0.25f, 
		float minRaiseKoef = 1, float maxRaiseKoef = 3, float chanceToCharacterStep = 0.2f){
		this.botType = botType;
		this.maxDelay = maxDelay;
		this.foldDangerLevel = foldDangerLevel;
		this.callDangerLevel = callDangerLevel;
		this.raiseDangerLevel = raiseDangerLevel;
		this.curCombinationKoef = curCombinationKoef;
		this.possibleCombinationKoef = possibleCombinationKoef;
		this.highBetKoef = highBetKoef;
		this.stageKoef = stageKoef;
		this.minRaiseKoef = minRaiseKoef;
		this.maxRaiseKoef = maxRaiseKoef;
		this.chanceToCharacterStep = chanceToCharacterStep;
	}
}

/*
 * Decides an AI player's move. Awake picks a random personality and copies its tuning from the
 * shared BotsInfos table. MakeStep schedules Step after a random delay. Step builds a dangerLevel
 * score from hand ranges, stage, bet pressure and all-in count. A personality-specific step then
 * nudges that score, and BotStep turns it into a check, call, fold, raise or all-in through the
 * players controller.
 */
using UnityEngine;

public class Bot : MonoBehaviour
{
    /// <summary>
    /// Sibling component on the same GameObject; it supplies cards, betMoney, allMoney and the
    /// debug label.
    /// </summary>
    Player player;

    public BotType botType;
    public float dangerLevel;
    /// <summary>
    /// Awake replaces these initial values with the BotParameters entry for botType;
    /// chanceToNotFold, chanceToCheck and characterStepKoef keep their field values.
    /// </summary>
    public float maxDelay = 4;
    public float foldDangerLevel = 0.7f; // if danger level is more than its value, max chance to fold
    public float callDangerLevel = 0.3f; // if danger level is more than its value, max chance to call, but can fold and raise
    public float raiseDangerLevel = 0.15f; // if danger level is more than its value, max chance to raise, but can call and fold
    float curCombinationKoef = 0.25f; // the influence of combination that has the bot now
    float possibleCombinationKoef = 0.35f; // the influence of possible bot combination
    float highBetKoef = 0.25f; // the influence of the high bet
    float stageKoef = 0.25f; // the influence of stage
    float chanceToNotFold = 0.1f; // chance to not fold even in bad situations;
    float chanceToCheck = 0.95f; // chance to check instead of folding when no bet has to be matched;
    float minRaiseKoef = 1;
    float maxRaiseKoef = 3;
    public float chanceToCharacterStep = 0.2f;
    public float characterStepKoef = 0.3f;

    void Awake()
    {
        player = GetComponent<Player>();
        // Integer Random.Range excludes its upper bound, so this picks one botParams index. That
        // same index then reads every tuning value, so the list order must follow the BotType
        // values.
        botType = (BotType)Random.Range(0, GameController.instance.playersController.botsInfos.botParams.Count);

        player.debugTypeText.text = botType.ToString();

        maxDelay = GameController.instance.playersController.botsInfos.botParams[(int)botType].maxDelay;
        foldDangerLevel = GameController.instance.playersController.botsInfos.botParams[(int)botType].foldDangerLevel;
        callDangerLevel = GameController.instance.playersController.botsInfos.botParams[(int)botType].callDangerLevel;
        raiseDangerLevel = GameController.instance.playersController.botsInfos.botParams[(int)botType].raiseDangerLevel;
        curCombinationKoef = GameController.instance.playersController.botsInfos.botParams[(int)botType].curCombinationKoef;
        possibleCombinationKoef = GameController.instance.playersController.botsInfos.botParams[(int)botType].possibleCombinationKoef;
        highBetKoef = GameController.instance.playersController.botsInfos.botParams[(int)botType].highBetKoef;
        stageKoef = GameController.instance.playersController.botsInfos.botParams[(int)botType].stageKoef;
        minRaiseKoef = GameController.instance.playersController.botsInfos.botParams[(int)botType].minRaiseKoef;
        maxRaiseKoef = GameController.instance.playersController.botsInfos.botParams[(int)botType].maxRaiseKoef;
        chanceToCharacterStep = GameController.instance.playersController.botsInfos.botParams[(int)botType].chanceToCharacterStep;
    }

    public void MakeStep()
    {
        // Step runs after a random 2 to maxDelay seconds, for example 2 to 6 for a Botanick entry.
        Invoke("Step", Random.Range(2, maxDelay));
    }

    void Step()
    {
        GameController.instance.combinationsController.CheckCombinations(player.cards, GameController.instance.deck.cards);

        // Danger starts near 1 and is lowered by evidence of a strong hand, with each range
        // divided by 7 and then weighted. For example, range 2 with curCombinationKoef 0.35 at
        // stage 0 gives 1 - 0.1 = 0.9.
        dangerLevel = 1 - (GameController.instance.combinationsController.curCombinationRange / 7f) * curCombinationKoef + GameController.instance.curStageId / 2f * stageKoef;

        // Before stage 3 the possible-combination range is also weighed, and (3 - stage)/2 *
        // stageKoef is subtracted, so earlier stages lower danger more. With stageKoef 0.15, stage
        // 0 subtracts 0.225 and stage 2 subtracts 0.075.
        if (GameController.instance.curStageId < 3)
        {
            GameController.instance.possibleCombinationsController.CheckCombinations(player.cards, GameController.instance.deck.cards);
            dangerLevel -= (GameController.instance.possibleCombinationsController.curCombinationRange / 7f) * possibleCombinationKoef
                + (3 - GameController.instance.curStageId) / 2f * stageKoef;
        }
        else
        {
            dangerLevel -= (GameController.instance.combinationsController.curCombinationRange / 7f) * curCombinationKoef + GameController.instance.curStageId / 2f * stageKoef;
        }

        if (GameController.instance.curStageId > 0)
        {
            // The board is evaluated again with null in place of the bot's cards; if the bot's own
            // range is not below that result, danger drops by stageKoef.
            GameController.instance.possibleCombinationsController.CheckCombinations(null, GameController.instance.deck.cards);

            if (GameController.instance.combinationsController.curCombinationRange >= GameController.instance.possibleCombinationsController.curCombinationRange)
            {
                dangerLevel -= stageKoef;
            }
        }

        if (GameController.instance.curHighestBet == 0)
        {
            dangerLevel -= highBetKoef;
        }
        else
        {
            // The float cast keeps the ratio fractional: 50 already in against a highest bet of
            // 100, with highBetKoef 0.4, subtracts 0.2, where integer division would give 0.
            dangerLevel -= ((float)player.betMoney / GameController.instance.curHighestBet) * highBetKoef;
        }

        // A highest bet above half the bot's remaining money adds highBetKoef back.
        if (GameController.instance.curHighestBet > player.allMoney * 0.5f)
        {
            dangerLevel += highBetKoef;
        }

        dangerLevel += GameController.instance.playersController.allInCount * 0.01f;

        // The six personalities share two step styles: Agressor, Tight and BluffMan sometimes
        // lower danger, and the rest sometimes raise it.
        switch (botType)
        {
            case BotType.Botanick:
                BotanickBotStep();
                break;
            case BotType.Agressor:
                AgressorBotStep();
                break;
            case BotType.Tight:
                AgressorBotStep();
                break;
            case BotType.CheckMan:
                BotanickBotStep();
                break;
            case BotType.Fish:
                BotanickBotStep();
                break;
            case BotType.BluffMan:
                AgressorBotStep();
                break;
            default:
                BotanickBotStep();
                break;
        }
    }

    /// <summary>
    /// Fixed rule: check when already matched, call when the highest bet is below remaining money,
    /// otherwise fold.
    /// </summary>
    void DefaultBotStep()
    {
        if (GameController.instance.curHighestBet == player.betMoney)
        {
            GameController.instance.playersController.Check();
        }
        else if (GameController.instance.curHighestBet < player.allMoney)
        {
            GameController.instance.playersController.Call();
        }
        else
        {
            GameController.instance.playersController.Fold();
        }
    }

    /// <summary>
    /// With probability chanceToCharacterStep, danger rises by characterStepKoef, making a cautious
    /// move more likely.
    /// </summary>
    void BotanickBotStep()
    {
        if (Random.value <= chanceToCharacterStep)
        {
            dangerLevel += characterStepKoef;
        }
        BotStep();
    }

    void AgressorBotStep()
    {
        if (Random.value <= chanceToCharacterStep)
        {
            dangerLevel -= characterStepKoef;
        }
        BotStep();
    }

    void BotStep()
    {
        // At or above foldDangerLevel, the bot checks with chance chanceToCheck when nothing needs
        // matching, and otherwise folds with chance 1 - chanceToNotFold. A bot that survives both
        // falls through to the thresholds below.
        if (dangerLevel >= foldDangerLevel)
        {
            if (GameController.instance.curHighestBet == player.betMoney && Random.value <= chanceToCheck)
            {
                GameController.instance.playersController.Check();
                return;
            }
            if (Random.value > chanceToNotFold)
            {
                GameController.instance.playersController.Fold();
                return;
            }
        }

        if (dangerLevel >= callDangerLevel)
        {
            Call();
        }
        else if (dangerLevel < callDangerLevel)
        {
            int newBet = 0;
            float raiseCoef = 0;
            // When behind, the bet first covers the difference and the random part spans 0 to
            // maxRaiseKoef - minRaiseKoef; when level, it spans minRaiseKoef to maxRaiseKoef.
            if (GameController.instance.curHighestBet > player.betMoney)
            {
                newBet = GameController.instance.curHighestBet - player.betMoney;
                raiseCoef = 2 - dangerLevel + Random.Range(0, maxRaiseKoef - minRaiseKoef);
            }
            else
            {
                raiseCoef = 2 - dangerLevel + Random.Range(minRaiseKoef, maxRaiseKoef);
            }
            // raiseCoef is truncated before scaling: danger 0.1 with a random 4.5 gives 6.4, so 6
            // big blinds, which adds 120 when bigBlind is 20.
            newBet += (int)(raiseCoef) * GameController.instance.bigBlind;
            // If the raise exceeds remaining money, only negative danger pushes the bot all in;
            // otherwise it settles for Call.
            if (newBet > player.allMoney)
            {
                if (dangerLevel < 0)
                {
                    GameController.instance.playersController.AllIn();
                }
                else
                {
                    Call();
                }
            }
            else
            {
                GameController.instance.playersController.BotRaise(newBet);
            }
        }
        else
        {
            GameController.instance.playersController.Fold();
        }
    }

    /// <summary>
    /// Chooses by total funds: check when matched, call when betMoney plus allMoney covers the
    /// highest bet, otherwise go all in.
    /// </summary>
    void Call()
    {
        if (GameController.instance.curHighestBet == player.betMoney)
        {
            GameController.instance.playersController.Check();
        }
        else if (GameController.instance.curHighestBet <= player.betMoney + player.allMoney)
        {
            GameController.instance.playersController.Call();
        }
        else if (GameController.instance.curHighestBet > player.betMoney + player.allMoney)
        {
            GameController.instance.playersController.AllIn();
        }
    }
}

/*
 * Runs one poker table scene. Awake reads the selected location and table from PlayerData to set
 * the blinds and the human's turn length, seats five to eight players and starts a hand. Each hand
 * resets its state, deals through playersController, waits for the deal animation and then hands
 * out turns; when StepTimer ends, playersController.Fold() is called. GoToNextStage banks the bets
 * and deals flop, turn and river, and its fourth call ends the hand: FindWinner ranks the eligible
 * hands for each funded bank, GetRewards pays the winners, and the next hand is invoked five
 * seconds later. The remaining methods update PlayerData at game end, load scenes and toggle
 * menus, pausing through Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is only usable after this object has awakened; any later
    /// GameController that awakes overwrites it.
    /// </summary>
    public static GameController instance;

    public CardsController cardsController;
    public PlayersController playersController;
    public LoseWinController loseWinController;
    public AudioController audioController;
    public Deck deck;
    public StepTimer stepTimer;
    public Diller diller;
    /// <summary>
    /// Never set in the Inspector: Awake derives it as half of bigBlind with integer division, so a
    /// big blind of 25 gives 12.
    /// </summary>
    [HideInInspector]
    public int smallBlind;
    /// <summary>
    /// The 20 here is always replaced in Awake, by the selected table's stack when PlayerData
    /// exists and by 8 otherwise.
    /// </summary>
    public int bigBlind = 20;
    public int curHighestBet;
 
    public CombinationsController combinationsController;
    public PossibleCombinationsController possibleCombinationsController;

    /// <summary>
    /// Index of the human player in playersController.players; Awake sets it to 0, and both turn
    /// timing and win statistics compare seats against players[playerId].
    /// </summary>
    public int playerId;

    /// <summary>
    /// Template for the face-down card that MoveCard clones for every flying card; its start
    /// position and sprite are cached in Awake before the first hand.
    /// </summary>
    public GameObject invertedCardGO;
    [HideInInspector]
    public Vector2 invetedCardStartPosition;
    [HideInInspector]
    public Sprite invertedCardSprite;

    public GameObject winnerGO;
    public GameObject helpMenuGO;
    public GameObject exitPanelGO;
    public GameObject shopPanelGO;
    public GameObject restartButtonGO;

    [HideInInspector]
    public ShopMenu shopMenu;

    /// <summary>
    /// Filled by FindWinner with one entry per player eligible for the bank being settled, then
    /// trimmed as candidates lose. It stays index-aligned with maxCardsValues, so every removal in
    /// FindWinner is made from both lists at the same index.
    /// </summary>
    public List<CombinationValue> combinationValues = new List<CombinationValue>();
    /// <summary>
    /// This list and maxCardsValuesForDebug receive the same entries as the working lists but are
    /// never trimmed, so after FindWinner they still hold every eligible hand of the last bank
    /// checked.
    /// </summary>
    public List<CombinationValue> combinationValuesForDebug = new List<CombinationValue>();

    /// <summary>
    /// One IntArray per candidate, taken from combinationsController.maxCardsValue and compared
    /// position by position in the last comparison of FindWinner.
    /// </summary>
    public List<IntArray> maxCardsValues = new List<IntArray>();
    public List<IntArray> maxCardsValuesForDebug = new List<IntArray>();

 
    /// <summary>
    /// Overwritten in Awake by a random count from 5 to 8.
    /// </summary>
    public int playersAtTheDeck = 8;

    /// <summary>
    /// True between dealing and the first turn, so that SetActiveNextPlayer picks the start player
    /// instead of advancing from the current one.
    /// </summary>
    private bool isJustStart = false;

    /// <summary>
    /// Stage of the current hand: 0 before the flop, 1 to 3 after flop, turn and river, and 4 once
    /// EndGame has run.
    /// </summary>
    [HideInInspector]
    public int curStageId = 0;

    /// <summary>
    /// Set by EndGame and cleared when the next hand starts; while it is true, a timer end folds
    /// nobody and no new turn timer starts.
    /// </summary>
    public bool isGameEnd = false;
    public bool withBots = true;

    /// <summary>
    /// Timer length given to StepTimer for bot turns, and the lower bound for the human's turn
    /// length.
    /// </summary>
    public int stepTime = 10;
    /// <summary>
    /// The human's turn length before Awake shortens it for higher tables.
    /// </summary>
    public int playerStepTime = 180;

    /// <summary>
    /// Persists across hands within the scene, so only the first hand picks the Diller at random.
    /// </summary>
    private bool isFirstStart = true;
    /// <summary>
    /// Serves both as the tween length of a flying card and as one term of the wait after dealing.
    /// </summary>
    private float cardDelay = 0.4f;
    /// <summary>
    /// Seconds from EndGame to the next StartGame; it goes through Invoke and is therefore subject
    /// to Time.timeScale.
    /// </summary>
    private float startNewGameDelay = 5f;

    private void Awake()
    {
        shopMenu = shopPanelGO.GetComponentInChildren<ShopMenu>();

        // Without PlayerData, as when the scene is launched by itself, fixed defaults stand in for
        // the selected table.
        if (PlayerData.instance)
        {
            bigBlind = PlayerData.instance.locations[PlayerData.instance.selectedLocation].tables[PlayerData.instance.selectedTable].stack;

            // Flattens location and table into one index counting four tables per location:
            // location 1, table 2 gives 6.
            int tablesValue = PlayerData.instance.selectedLocation * 4 + PlayerData.instance.selectedTable;
            if (tablesValue > 0)
            {
                // Integer division shortens the human's turn as the index grows: starting from
                // 180, index 1 gives 90 and index 6 gives 15, while index 0 keeps 180 and never
                // divides by zero.
                playerStepTime = playerStepTime / (2 * (tablesValue));
            }

            if(playerStepTime < stepTime)
            {
                // Clamp: index 10 would give 180 / 20 = 9, which is raised here to stepTime, 10.
                playerStepTime = stepTime;
            }
        }
        else
        {
            bigBlind = 8;
        }

        audioController.PlayIngameBackgroundSound();

        // Computed after bigBlind is final in either branch above.
        smallBlind = bigBlind / 2;

        // Assigned before StartGame, so code reached from the first hand can already use
        // GameController.instance.
        GameController.instance = this;

        // After EndGame a timer end is ignored, so a finished hand is not changed by a late fold.
        stepTimer.OnTimerEnd += () =>
        {
            if (!isGameEnd)
            {
                playersController.Fold();
            }
        };

        // Random.Range with ints excludes the upper bound, so five to eight players are seated.
        playersAtTheDeck = Random.Range(5, 9);
        playersController.SetPlayerCount(playersAtTheDeck);
        playerId = 0;

        if (withBots)
        {
            playersController.SetBots(playerId);
        }


        // Cached from the template before the first deal.
        invetedCardStartPosition = invertedCardGO.transform.position;
        invertedCardSprite = invertedCardGO.GetComponent<Image>().sprite;

        // Awake starts the first hand directly; every later hand comes from the Invoke at the end
        // of EndGame.
        StartGame();
    }

    /// <summary>
    /// Entry point of every hand. EndGame calls it by name through Invoke, so renaming it stops new
    /// hands from starting.
    /// </summary>
    private void StartGame()
    {
        // Undoes the stop flag that EndGame raised, so the step timer runs again.
        stepTimer.isNeedStopTimer = false;
        StartCoroutine(StartGameCoroutine());
    }

    /// <summary>
    /// Resets the hand state, deals, and waits for the deal animation before giving out the first
    /// turn.
    /// </summary>
    private IEnumerator StartGameCoroutine()
    {
        curStageId = 0;
        isGameEnd = false;

        cardsController.Init();

        // Order matters: the current players are collected before the Diller and blinds are set,
        // and cards are dealt only after that.
        playersController.SetCurrentPlayers();

        deck.ClearDeck();

        SetDiller();
        playersController.SetPlayersCards();

        isJustStart = true;
        // Waits twice the time needed to pass all current players plus one card flight: 6 players
        // with a 0.2 second step give (6 * 0.2 + 0.4) * 2 = 3.2 seconds. This is scaled time, so
        // an open help menu holds it.
        yield return new WaitForSeconds((playersController.curPlayers.Count * playersController.delayBetweenGoToNextPlayer + cardDelay) * 2);
        // With isJustStart set, this call picks the start player.
        SetActiveNextPlayer();
    }

    /// <summary>
    /// Called on every turn change. The first call of a hand selects the start player and later
    /// calls advance from the active one; a fresh turn timer then starts.
    /// </summary>
    public void SetActiveNextPlayer()
    {
        if (isJustStart)
        {
            isJustStart = false;
            playersController.SetActiveStartPlayer();
        }
        else
        {
            playersController.SetActiveNextPlayer();
        }

        // Checked after the selection, so no timer is started once isGameEnd is set.
        if (!isGameEnd)
        {
            // The human is recognised by comparing the active seat in curPlayers with
            // players[playerId]; only that seat gets playerStepTime.
            if (playersController.players[playerId] == playersController.curPlayers[playersController.curActivePlayerId])
            {
                stepTimer.StartTimer(playerStepTime);
            }
            else
            {
                stepTimer.StartTimer(stepTime);
            }
        }
    }
 
    /// <summary>
    /// Picks the Diller at random on the scene's first hand and moves it on for every later hand,
    /// then sets the blinds for that position.
    /// </summary>
    private void SetDiller()
    {
        if (isFirstStart)
        {
            isFirstStart = false;
            playersController.SetRandomDiller();
        }
        else
        {
            playersController.SetNextDiller();
        }

        playersController.SetBlinds();
    }

    /// <summary>
    /// Advances the hand one street per call. Each call first collects the current bets into the
    /// deck's banks; stages 1, 2 and 3 then deal flop, turn and river and clear curHighestBet, and
    /// stage 4 settles the hand. Calls after stage 4 only log.
    /// </summary>
    public void GoToNextStage()
    {
        // Bets go to AddBankMoney before curStageId changes, so on the fourth call they are banked
        // before EndGame settles the banks.
        deck.AddBankMoney(playersController.GetAllBets().array.ToList());

        curStageId++;

        switch (curStageId)
        {
            case 1://flop
                curHighestBet = 0;
                deck.SetFlop();
                break;
            case 2://turn
                curHighestBet = 0;
                deck.SetTurn();
                break;
            case 3://river
                curHighestBet = 0;
                deck.SetRiver();
                break;
            case 4://end game
                EndGame();
                break;          
            default:
                Debug.Log("all Cards At The Deck || error Add Cards To Deck");
                break;
        }
    }

    /// <summary>
    /// Animates one card. A clone of the face-down template flies from startPosition to endPosition
    /// in cardDelay seconds, and only when it lands does targetImage get targetSprite and full
    /// white colour; the clone is then destroyed. Callers therefore see the target change about 0.4
    /// seconds after the call.
    /// </summary>
    public void MoveCard(Vector2 startPosition, Vector2 endPosition, Image targetImage, Sprite targetSprite)
    {
        audioController.PlayMoveCardSound();

        GameObject cardGO = Instantiate(invertedCardGO, invertedCardGO.transform.parent);
        RectTransform cardRectTransform = cardGO.GetComponent<RectTransform>();
        cardRectTransform.position = startPosition;
        cardRectTransform.DOMove(endPosition, cardDelay).OnComplete(() =>
        {
            targetImage.sprite = targetSprite;
            targetImage.color = Color.white;
            Destroy(cardGO);
        });
    }

    /// <summary>
    /// Settles the hand: it hides the human's controls, stops the timer, reveals the cards, pays
    /// every bank that holds money, counts the hand in PlayerData and schedules the next hand.
    /// </summary>
    private void EndGame()
    {
        playersController.controlPanel.SetActiveContainer(false);
        stepTimer.isNeedStopTimer = true;
        // Set before any payout, so the step timer can no longer fold a player.
        isGameEnd = true;
        Debug.Log("EndGame");

        int bankCount = playersController.GetBankCount();

        // open cards
        playersController.OpenCards();

        // Banks are settled in index order, and each is judged separately because FindWinner
        // decides eligibility per bank.
        for (int bankId = 0; bankId < bankCount; bankId++)
        {
            // Empty banks are skipped, so no winner is searched for or rewarded from them.
            if (deck.banks[bankId].bankMoney <= 0)
            {
                continue;
            }

            List<int> winnerIds;
            FindWinner(bankId, out winnerIds);

            for (int i = 0; i < winnerIds.Count; i++)
            {
                Debug.Log("winner id" + winnerIds[i]);
            }

            GetRewards(bankId, winnerIds);
        }

        // Without PlayerData, as when the scene is started directly, no hands are counted.
        if (PlayerData.instance)
        {
            PlayerData.instance.countPlayedCards++;

            // Every fifth counted hand, such as the 5th, 10th and 15th, calls
            // GMHZ_Show.Instance.ShowNow().
            if (PlayerData.instance.countPlayedCards % 5 == 0)
            {
                GMHZ_Show.Instance.ShowNow();
            }
        }

        // Invoked by name; the next hand starts after startNewGameDelay seconds of scaled time.
        Invoke("StartGame", startNewGameDelay);
    }

    /// <summary>
    /// Returns in winnerIds the curPlayers indices that take bank bankId: one index normally,
    /// several when the best hands tie. It evaluates every eligible hand, keeps only those of the
    /// highest range, then removes candidates by a range-specific rule until one is left or the
    /// rest cannot be told apart. combinationValues is left holding the survivors, and GetReward
    /// reads it afterwards.
    /// </summary>
    private void FindWinner(int bankId, out List<int> winnerIds)
    {
        winnerIds = new List<int>();

        // Cleared for each bank, so the lists only describe the bank currently being judged.
        combinationValues.Clear();
        combinationValuesForDebug.Clear();
        maxCardsValues.Clear();
        maxCardsValuesForDebug.Clear();

        for (int i = 0; i < playersController.curPlayers.Count; i++)
        {
            // A player takes part only if possibleBanks reaches this bank's index: with banks 0
            // and 1, a player whose possibleBanks is 0 competes for bank 0 only.
            if (playersController.curPlayers[i].possibleBanks >= bankId)
            {
                // Each check overwrites combinationsController's result fields, so they are copied
                // into a new CombinationValue straight away.
                combinationsController.CheckCombinations(playersController.curPlayers[i].cards, deck.cards);
                CombinationValue newValue = new CombinationValue();
                newValue.range = combinationsController.curCombinationRange;
                newValue.cardValue = combinationsController.curCombinationCardValue;
                newValue.fourEqualsCardValueId = combinationsController.fourEqualsCardValueId;
                newValue.streetStartCardValue = combinationsController.streetStartCardValue;
                newValue.twoEqualsCardValueIds = combinationsController.twoEqualsCardValueIds;
                newValue.threeEqualsCardValueIds = combinationsController.threeEqualsCardValueIds;
                newValue.fiveCardsOneSuit = combinationsController.fiveCardsOneSuit;
                // ownerId is the index in curPlayers, which is what winnerIds and GetReward use.
                newValue.ownerId = i;
                combinationValues.Add(newValue);
                combinationValuesForDebug.Add(newValue);

                IntArray cardsValueArray = new IntArray();
                cardsValueArray.array = combinationsController.maxCardsValue;
                maxCardsValues.Add(cardsValueArray);
                maxCardsValuesForDebug.Add(cardsValueArray);
            }
        }

        // The highest range leads; on an equal range the earlier player keeps the lead because the
        // comparison is strict.
        int maxValueId = -1;

        int maxRange = -1;
        for (int i = 0; i < combinationValues.Count; i++)
        {
            if (combinationValues[i].range > maxRange)
            {
                maxValueId = combinationValues[i].ownerId;
                maxRange = combinationValues[i].range;
            }
        }

        // Walks backwards so that removals do not shift indices still to be visited, and both
        // lists drop the same index to stay aligned. Afterwards every remaining entry has range
        // maxRange.
        for (int i = combinationValues.Count - 1; i >= 0; i--)
        {
            if (combinationValues[i].range < maxRange)
            {
                combinationValues.Remove(combinationValues[i]);
                maxCardsValues.Remove(maxCardsValues[i]);
            }
        }

        // isFind marks that a branch below settled the result; isEquals marks a tie whose bank
        // must be shared.
        bool isFind = false;
        bool isEquals = false;

        // All candidates now share one range, so each while condition below that groups by range
        // is true exactly while more than one candidate remains.
        if (combinationValues.Count > 1)
        {
            Debug.Log("equals combinations " + combinationValues.Count.ToString() + " count");
            // Used only by the four of a kind branch, when no two candidates share a cardValue.
            List<CombinationValue> sortedCombinationValues = combinationValues.OrderByDescending(a => a.cardValue).ToList();
            if (maxRange == 2 || maxRange == 1)
            {// 2 pair || 1 pair
                Debug.Log("1 pairs | 2 pairs");
                // sort max cards value Ids
                for (int i = 0; i < combinationValues.Count; i++)
                {
                    // Two bubble passes fully order a three-value array from high to low, so
                    // position 0 holds the highest pair.
                    for (int ordId = 0; ordId < 2; ordId++)
                    {
                        for (int pairId = 1; pairId < combinationValues[i].twoEqualsCardValueIds.Length; pairId++)
                        {
                            if (combinationValues[i].twoEqualsCardValueIds[pairId] > combinationValues[i].twoEqualsCardValueIds[pairId - 1])
                            {
                                int swap = combinationValues[i].twoEqualsCardValueIds[pairId - 1];
                                combinationValues[i].twoEqualsCardValueIds[pairId - 1] = combinationValues[i].twoEqualsCardValueIds[pairId];
                                combinationValues[i].twoEqualsCardValueIds[pairId] = swap;
                            }
                        }
                    }
                }

                for (int i = 0; i < combinationValues.Count; i++)
                {
                    Debug.LogFormat("{0} - {1} - {2}", combinationValues[i].twoEqualsCardValueIds[0], combinationValues[i].twoEqualsCardValueIds[1], combinationValues[i].twoEqualsCardValueIds[2]);    
                }

                bool isBreak = false;
                // Each pass compares candidate 0 with the others position by position. The first
                // differing pair value removes the lower candidate and the pass restarts: with
                // [9,4,0] against [9,7,0], position 1 decides and candidate 0 is removed.
                while (combinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                {
                    isBreak = false;

                    bool swapFind = false;
                    for (int i = 0; i < combinationValues[0].twoEqualsCardValueIds.Length; i++)
                    {
                        int value = combinationValues[0].twoEqualsCardValueIds[i];
                        for (int j = 1; j < combinationValues.Count; j++)
                        {
                            if (combinationValues[j].twoEqualsCardValueIds[i] > value)
                            {
                                combinationValues.RemoveAt(0);
                                maxCardsValues.RemoveAt(0);
                                swapFind = true;
                                break;
                            }
                            else if (combinationValues[j].twoEqualsCardValueIds[i] < value)
                            {
                                combinationValues.RemoveAt(j);
                                maxCardsValues.RemoveAt(j);
                                swapFind = true;
                                break;
                            }
                        }

                        if (swapFind)
                        {
                            break;
                        }
                    }

                    if (!swapFind)
                    {
                        // Every pair value matched. The tie is not resolved here: isFind stays
                        // false, so the last comparison, on maxCardsValues, decides.
                        isBreak = true;
                    }

                    if (isBreak)
                    {
                        Debug.Log("equaels 2 pair");
                        break;
                    }
                }

                if (!isBreak)
                {
                    maxValueId = combinationValues[0].ownerId;
                    isFind = true;
                }
            }

            // Full house: the highest three of a kind is compared first, then the highest pair.
            if (maxRange == 6)
            {
                Debug.Log("pair and three");

                // sort max cards value Ids
                for (int i = 0; i < combinationValues.Count; i++)
                {
                    for (int cardId = 1; cardId < combinationValues[i].threeEqualsCardValueIds.Length; cardId++)
                    {
                        if (combinationValues[i].threeEqualsCardValueIds[cardId] > combinationValues[i].threeEqualsCardValueIds[cardId - 1])
                        {
                            int swap = combinationValues[i].threeEqualsCardValueIds[cardId - 1];
                            combinationValues[i].threeEqualsCardValueIds[cardId - 1] = combinationValues[i].threeEqualsCardValueIds[cardId];
                            combinationValues[i].threeEqualsCardValueIds[cardId] = swap;
                        }
                    }
                }

                // sort twoEqualsCardValueIds
                for (int i = 0; i < combinationValues.Count; i++)
                {
                    for (int ordId = 0; ordId < 2; ordId++)
                    {
                        for (int cardId = 1; cardId < combinationValues[i].twoEqualsCardValueIds.Length; cardId++)
                        {
                            if (combinationValues[i].twoEqualsCardValueIds[cardId] > combinationValues[i].twoEqualsCardValueIds[cardId - 1])
                            {
                                int swap = combinationValues[i].twoEqualsCardValueIds[cardId - 1];
                                combinationValues[i].twoEqualsCardValueIds[cardId - 1] = combinationValues[i].twoEqualsCardValueIds[cardId];
                                combinationValues[i].twoEqualsCardValueIds[cardId] = swap;
                            }
                        }
                    }
                }

                bool isBreak = false;
                while (combinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                {
                    isBreak = false;

                    // The maxima start at 0 and are recomputed on every pass because removals
                    // shift indices; since only maxima are used, the order of the arrays does not
                    // matter here.
                    int[] maxThreeIds = new int[combinationValues.Count];
                    int[] maxPairIds = new int[combinationValues.Count];

                    for (int i = 0; i < combinationValues.Count; i++)
                    {
                        for (int pairId = 0; pairId < combinationValues[i].twoEqualsCardValueIds.Length; pairId++)
                        {
                            if (combinationValues[i].twoEqualsCardValueIds[pairId] > maxPairIds[i])
                            {
                                maxPairIds[i] = combinationValues[i].twoEqualsCardValueIds[pairId];
                            }
                        }

                        for (int threeId = 0; threeId < combinationValues[i].threeEqualsCardValueIds.Length; threeId++)
                        {
                            if (combinationValues[i].threeEqualsCardValueIds[threeId] > maxThreeIds[i])
                            {
                                maxThreeIds[i] = combinationValues[i].threeEqualsCardValueIds[threeId];
                            }
                        }
                    }

                    // Candidate 0 against the others: with threes of 10 and 10 and pairs of 3 and
                    // 5, the threes agree and the pair comparison below removes candidate 0.
                    bool swapThreeFind = false;
                    int maxThree = maxThreeIds[0];

                    //scan maxThreeIds
                    for (int i = 1; i < maxThreeIds.Length; i++)
                    {
                        if (maxThreeIds[i] > maxThree)
                        {
                            combinationValues.RemoveAt(0);
                            maxCardsValues.RemoveAt(0);
                            swapThreeFind = true;
                            break;
                        }
                        else if (maxThreeIds[i] < maxThree)
                        {
                            combinationValues.RemoveAt(i);
                            maxCardsValues.RemoveAt(i);
                            swapThreeFind = true;
                            break;
                        }
                    }

                    if (!swapThreeFind)
                    {
                        bool swapPairFind = false;
                        int maxPair = maxPairIds[0];

                        //scan maxPairIds
                        for (int i = 1; i < maxPairIds.Length; i++)
                        {
                            if (maxPairIds[i] > maxPair)
                            {
                                combinationValues.RemoveAt(0);
                                maxCardsValues.RemoveAt(0);
                                swapPairFind = true;
                                break;
                            }
                            else if (maxPairIds[i] < maxPair)
                            {
                                combinationValues.RemoveAt(i);
                                maxCardsValues.RemoveAt(i);
                                swapPairFind = true;
                                break;
                            }
                        }

                        if (swapPairFind)
                        {
                            // A candidate was removed, so the next pass recomputes the maxima for
                            // the shortened list.
                            continue;
                        }

                        if (!swapThreeFind)
                        {
                            isBreak = true;
                        }

                        // Threes and pairs agree for all candidates, so they share the bank.
                        if (isBreak)
                        {
                            Debug.Log("equaels full house");
                            isEquals = true;
                            isFind = true;
                            break;
                        }
                    }
                }

                if (!isBreak)
                {
                    maxValueId = combinationValues[0].ownerId;
                    isFind = true;
                }
            }

            // Flush: four bubble passes fully order a five-card array from high to low, then
            // candidates are compared card by card starting from the highest.
            if (maxRange == 5)
            {
                Debug.Log("flush");

                //sort fiveCardsOneSuit
                for (int i = 0; i < combinationValues.Count; i++)
                {
                    for (int ordId = 0; ordId < 4; ordId++)
                    {
                        for (int cardId = 1; cardId < combinationValues[i].fiveCardsOneSuit.Length; cardId++)
                        {
                            if (combinationValues[i].fiveCardsOneSuit[cardId] > combinationValues[i].fiveCardsOneSuit[cardId - 1])
                            {
                                int swap = combinationValues[i].fiveCardsOneSuit[cardId - 1];
                                combinationValues[i].fiveCardsOneSuit[cardId - 1] = combinationValues[i].fiveCardsOneSuit[cardId];
                                combinationValues[i].fiveCardsOneSuit[cardId] = swap;
                            }
                        }
                    }
                }

                bool isBreak = false;
                while (combinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                {
                    isBreak = false;

                    bool swapFind = false;
                    // The first position where a candidate differs from candidate 0 removes the
                    // lower one; if all cards match, the flush is shared.
                    for (int cardCount = 0; cardCount < combinationValues[0].fiveCardsOneSuit.Length; cardCount++)
                    {
                        swapFind = false;
                        int value = combinationValues[0].fiveCardsOneSuit[cardCount];
                        for (int i = 1; i < combinationValues.Count; i++)
                        {
                            if (combinationValues[i].fiveCardsOneSuit[cardCount] > value)
                            {
                                combinationValues.RemoveAt(0);
                                maxCardsValues.RemoveAt(0);
                                swapFind = true;
                                break;
                            }
                            else if (combinationValues[i].fiveCardsOneSuit[cardCount] < value)
                            {
                                combinationValues.RemoveAt(i);
                                maxCardsValues.RemoveAt(i);
                                swapFind = true;
                                break;
                            }
                        }

                        if (swapFind)
                        {
                            break;
                        }
                    }

                    if (swapFind)
                    {
                        continue;
                    }

                    if (!swapFind)
                    {
                        isBreak = true;
                    }

                    if (isBreak)
                    {
                        isEquals = true;
                        isFind = true;
                        Debug.Log("equaels flush");
                        break;
                    }
                }

                if (!isBreak)
                {
                    maxValueId = combinationValues[0].ownerId;
                    isFind = true;
                }
            }

            // Four of a kind: when two candidates share a cardValue, fourEqualsCardValueId
            // decides; otherwise the highest cardValue wins directly.
            if (maxRange == 7)
            {
                Debug.Log("kare");

                bool isBreak = false;
                if (combinationValues.GroupBy(a => a.cardValue).Any(group => group.Count() > 1))
                {
                    while (combinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                    {
                        bool swapFind = false;
                        // Neighbouring candidates are compared and the lower one is removed, so
                        // each pass drops one entry until no values differ.
                        for (int i = 1; i < combinationValues.Count; i++)
                        {
                            if (combinationValues[i].fourEqualsCardValueId > combinationValues[i - 1].fourEqualsCardValueId)
                            {
                                combinationValues.RemoveAt(i - 1);
                                maxCardsValues.RemoveAt(i - 1);
                                swapFind = true;
                                break;
                            }
                            else if (combinationValues[i].fourEqualsCardValueId < combinationValues[i - 1].fourEqualsCardValueId)
                            {
                                combinationValues.RemoveAt(i);
                                maxCardsValues.RemoveAt(i);
                                swapFind = true;
                                break;
                            }
                        }

                        if (swapFind)
                        {
                            continue;
                        }

                        if (!swapFind)
                        {
                            // Equal four of a kind values are left undecided here; isFind stays
                            // false, so maxCardsValues decides below.
                            isBreak = true;
                        }

                        if (isBreak)
                        {
                            Debug.Log("equaels kare");
                            break;
                        }
                    }

                    if (!isBreak)
                    {
                        maxValueId = combinationValues[0].ownerId;
                        isFind = true;
                    }
                }
                else
                {
                    maxValueId = sortedCombinationValues.First().ownerId;
                    isFind = true;
                }
            }

            // Straights and straight flushes are ranked only by the value where the street starts;
            // the wheel's start, the ace at 12, ranks lowest, so each start is shifted up by one.
            if (maxRange == 8 || maxRange == 4)
            {
                Debug.Log("straight | straight flush");

                bool isBreak = false;
                while (combinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                {
                    bool swapFind = false;
                    // With the shift, starts of 12 and 0 become 0 and 1, so the street starting at
                    // 0 beats the one starting at 12.
                    for (int i = 1; i < combinationValues.Count; i++)
                    {
                        if ((combinationValues[i].streetStartCardValue + 1) % 13 > (combinationValues[i - 1].streetStartCardValue + 1) % 13)
                        {
                            combinationValues.RemoveAt(i - 1);
                            maxCardsValues.RemoveAt(i - 1);
                            swapFind = true;
                            break;
                        }
                        else if ((combinationValues[i].streetStartCardValue + 1) % 13 < (combinationValues[i - 1].streetStartCardValue + 1) % 13)
                        {
                            combinationValues.RemoveAt(i);
                            maxCardsValues.RemoveAt(i);
                            swapFind = true;
                            break;
                        }
                    }

                    if (swapFind)
                    {
                        continue;
                    }

                    if (!swapFind)
                    {
                        isBreak = true;
                    }

                    if (isBreak)
                    {
                        isEquals = true;
                        isFind = true;
                        Debug.Log("equaels straight | straight flush");
                        break;
                    }
                }

                if (!isBreak)
                {
                    maxValueId = combinationValues[0].ownerId;
                    isFind = true;
                }
            }

            // Holds candidate 0's value at the position being compared.
            int firstFive = -1;

            // Also runs after any branch above that left isFind false, such as tied pair values or
            // equal four of a kind values.
            if (maxRange == 0 || maxRange == 3 || !isFind)
            {
                Debug.Log("three | kare| high card ");
                // equals three kare on table and create three kare to some ppl

                bool isBreak = false;
                while (combinationValues.GroupBy(a => a.range).Any(group => group.Count() > 1))
                {
                    isBreak = false;
                    bool swapFind = false;
                    // Compares maxCardsValues position by position over at most the first five
                    // positions; reaching position 5 without a difference marks a tie.
                    for (int valueCount = 0; valueCount < maxCardsValues[0].array.Length; valueCount++)
                    {
                        swapFind = false;

                        if (valueCount == 5)
                        {
                            isEquals = true;
                            break;
                        }
                        firstFive = maxCardsValues[0].array[valueCount];
                        //scan for max value
                        for (int i = 1; i < maxCardsValues.Count; i++)
                        {
                            // The first differing position removes the lower candidate, and the
                            // pass starts again on the shortened lists.
                            if (maxCardsValues[i].array[valueCount] > firstFive)
                            {
                                combinationValues.RemoveAt(0);
                                maxCardsValues.RemoveAt(0);
                                swapFind = true;
                                break;
                            }
                            else if (maxCardsValues[i].array[valueCount] < firstFive)
                            {
                                combinationValues.RemoveAt(i);
                                maxCardsValues.RemoveAt(i);
                                swapFind = true;
                                break;
                            }
                        }

                        if (swapFind)
                        {
                            break;
                        }
                    }

                    if (swapFind)
                    {
                        continue;
                    }
                    else
                    {
                        // A full pass with no removal and isEquals set ends the search with a
                        // shared result.
                        if (isEquals)
                        {
                            isBreak = true;
                            Debug.Log("equaels combinations in while");
                            break;
                        }
                    }
                }

                if (!isBreak)
                {
                    maxValueId = combinationValues[0].ownerId;
                    isFind = true;
                }
            }

            // On a tie every remaining candidate is returned and maxValueId is ignored.
            if (isEquals)
            {
                for (int i = 0; i < combinationValues.Count; i++)
                {
                    winnerIds.Add(combinationValues[i].ownerId);
                }

                Debug.Log("find winners count " + combinationValues.Count);
                return;
            }
        }
        // Single winner: either the only eligible player or the survivor chosen above.
        winnerIds.Add(maxValueId);
    }

    /// <summary>
    /// Pays bank bankId to its winners. One winner takes the whole bank; several split it with
    /// integer division, so 101 shared by 2 pays 50 each.
    /// </summary>
    private void GetRewards(int bankId, List<int> winnerIds)
    {
        if (winnerIds.Count == 1)
        {
            GetReward(winnerIds[0], deck.GetBank(bankId));
        }
        else
        {
            int bankAmount = deck.GetBank(bankId);
            for (int i = 0; i < winnerIds.Count; i++)
            {
                GetReward(winnerIds[i], bankAmount / winnerIds.Count);
            }
        }
    }

    /// <summary>
    /// Credits one curPlayers index and shows its win marker; for the human, when PlayerData is
    /// present, it also counts the win by hand type.
    /// </summary>
    private void GetReward(int winnerId, int rewardAmount)
    {
        playersController.curPlayers[winnerId].allMoney += rewardAmount;
        playersController.curPlayers[winnerId].OnPlayerWin();
        AddWinnerObject(winnerId);
        if (playersController.curPlayers[winnerId] == playersController.players[playerId] && PlayerData.instance)
        {
            // combinationValues still holds the candidates from the FindWinner call for this bank,
            // all with the same range, so entry 0 gives the winning range. Ranges 1 and 2 both
            // count as winPair; ranges 0 and 3 are not counted.
            switch (combinationValues[0].range)
            {
                case 1:
                    PlayerData.instance.winPair += 1;
                    break;
                case 2:
                    PlayerData.instance.winPair += 1;
                    break;
                case 5:
                    PlayerData.instance.winFlush += 1;
                    break;
                case 9:
                    PlayerData.instance.winFlushRoyal += 1;
                    break;
                case 6:
                    PlayerData.instance.winFullHouse += 1;
                    break;
                case 7:
                    PlayerData.instance.winQuads += 1;
                    break;
                case 4:
                    PlayerData.instance.winStraight += 1;
                    break;
                case 8:
                    PlayerData.instance.winStraightFlush += 1;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Spawns a copy of winnerGO 70 units below the winner, floats it 200 units up in local space
    /// over 4 seconds and destroys it when the move ends.
    /// </summary>
    private void AddWinnerObject(int winnerID)
    {
        GameObject tempGO = Instantiate(winnerGO, winnerGO.transform.parent);
        Transform tempTransform = tempGO.transform;
        Debug.Log(playersController.curPlayers[winnerID].transform.position);
        tempTransform.position = playersController.curPlayers[winnerID].transform.position - Vector3.up * 70;
        tempTransform.DOLocalMoveY(tempTransform.localPosition.y + 200, 4).OnComplete(() =>
        {
            Destroy(tempGO);
        }
        );
    }

    /// <summary>
    /// Charges the selected table's buy-in from gold before reloading the game scene;
    /// PlayerData.instance must exist.
    /// </summary>
    public void RestartGame()
    {
        PlayerData.instance.gold -= PlayerData.instance.locations[PlayerData.instance.selectedLocation].tables[PlayerData.instance.selectedTable].buyIn;
        LoadScene("game");
    }

    public void ToMainMenu()
    {
        LoadScene("menu");
    }

    /// <summary>
    /// Resets Time.timeScale because the help and exit menus set it to 0, and that value would
    /// otherwise carry into the loaded scene; PlayerData is saved before loading.
    /// </summary>
    private void LoadScene(string name)
    {
        Time.timeScale = 1;
        PlayerData.instance.SaveData();
        SceneManager.LoadScene(name);
    }

    /// <summary>
    /// Records a won game in PlayerData: 50 level points, the human's table money added to gold,
    /// and a tenth of that money as VIP points, so 1250 gives 125. ContextMenu lets it be run from
    /// the Inspector.
    /// </summary>
    [ContextMenu("WinGame")]
    public void WinGame()
    {
        PlayerData.instance.playerLevelPoint += 50;
        // This check runs before gold receives the winnings below, so it compares the balance as
        // it was before the payout.
        if(PlayerData.instance.gold < PlayerData.instance.locations[PlayerData.instance.selectedLocation].tables[PlayerData.instance.selectedTable].buyIn)
        {
            restartButtonGO.SetActive(false);
        }
        loseWinController.ShowWinMenu();
        PlayerData.instance.countGames += 1;
        PlayerData.instance.winGames += 1;
        PlayerData.instance.gold += playersController.players[playerId].allMoney;
        PlayerData.instance.playerVIPLevelPoint += playersController.players[playerId].allMoney / 10;
    }

    /// <summary>
    /// Records a lost game with 20 level points and one more counted game; the restart button is
    /// hidden when gold cannot cover the table's buy-in.
    /// </summary>
    [ContextMenu("LoseGame")]
    public void LoseGame()
    {
        PlayerData.instance.playerLevelPoint += 20;
        if(PlayerData.instance.gold < PlayerData.instance.locations[PlayerData.instance.selectedLocation].tables[PlayerData.instance.selectedTable].buyIn)
        {
            restartButtonGO.SetActive(false);
        }
        loseWinController.ShowLoseMenu();
        PlayerData.instance.countGames += 1;
    }

    public void ShowHelpMenu()
    {
        SetActiveHelpMenu(true);
    }

    public void HideHelpMenu()
    {
        SetActiveHelpMenu(false);
    }

    /// <summary>
    /// Pauses with timeScale 0 while the help menu is open. This also freezes scaled-time waits
    /// such as the post-deal wait and the Invoke of the next hand.
    /// </summary>
    private void SetActiveHelpMenu(bool value)
    {
        Time.timeScale = value ? 0 : 1;
        helpMenuGO.SetActive(value);
    }

    public void ShowExitMenu()
    {
        SetActiveExitMenu(true);
    }

    public void HideExitMenu()
    {
        SetActiveExitMenu(false);
    }

    /// <summary>
    /// Same pause as the help menu; closing either panel sets timeScale back to 1 even if the other
    /// one is still open.
    /// </summary>
    private void SetActiveExitMenu(bool value)
    {
        Time.timeScale = value ? 0 : 1;
        exitPanelGO.SetActive(value);
    }

    public void OnOkExitMenuButtonClick()
    {
        ToMainMenu();
    }

    public void ShowShopPanel()
    {
        SetActiveShopPanel(true);
    }

    public void HideShopPanel()
    {
        SetActiveShopPanel(false);
    }

    /// <summary>
    /// Unlike the help and exit panels, the shop does not pause the game.
    /// </summary>
    private void SetActiveShopPanel(bool value)
    {
        shopPanelGO.SetActive(value);
    }
}

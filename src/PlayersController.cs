/*
 * Runs the flow of a hand over the table's seats: seat setup, dealing, dealer and blinds, whose
 * turn it is, when a betting round ends, and pot bookkeeping. Two lists are kept: players holds
 * every seat at the table, while curPlayers holds the seats still in the hand, and
 * curActivePlayerId, curDillerId and lastRaiseId all index curPlayers. Each action method acts on
 * the active seat and then calls EndStep, which hands control to the running game or tutorial
 * controller. SetActiveNextPlayer moves the turn on, checks whether the round is over, then opens
 * the human's panel or lets a bot act. Whether GameController.instance exists decides between
 * main-game and tutorial behaviour throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayersController : MonoBehaviour
{

    /// <summary>
    /// Every seat left at the table after SetPlayerCount; the human seat is found here by playerId.
    /// </summary>
    public List<Player> players = new List<Player>();
    /// <summary>
    /// Seats dealt into the current hand; a fold removes its seat, so indexes into this list shift
    /// during a hand.
    /// </summary>
    public List<Player> curPlayers = new List<Player>();

    public ControlPanel controlPanel;
    public RaisePanel raisePanel;

    public BotsInfos botsInfos;

    /// <summary>
    /// Counts the learner's turns in the tutorial to pick which tutorial panel to show.
    /// </summary>
    int playerTutSteps;

    /// <summary>
    /// Seats that went all-in this hand; SetCurrentPlayers resets it, and CheckEndBettingRound
    /// compares it against the seat count.
    /// </summary>
    public int allInCount;
    int foldCount;
    int playerCardsCount = 2;

    public int curActivePlayerId = -1;
    public int curDillerId = -1;

    /// <summary>
    /// Seat whose turn coming back closes the betting round: the last raiser, or else the seat
    /// after the big blind or after the dealer.
    /// </summary>
    public int lastRaiseId = -1;

    [HideInInspector]
    public float delayBetweenGoToNextPlayer = 0.2f;
    
    /// <summary>
    /// Dealer seat kept apart from curDillerId, which Fold shifts; SetNextDiller rotates from this
    /// one.
    /// </summary>
    int globalDillerId = -1;

    /// <summary>
    /// True from dealer placement or a new round until a seat calls, checks, raises or goes all-in;
    /// folds leave it set. While it is true, reaching lastRaiseId with more than one seat left does
    /// not end the round.
    /// </summary>
    bool isCanFoldStartPlayer = true; 

    public void SetPlayerCount(int count)
    {
        // Each index refers to the list as already shrunk, so with eight seats a count of 4
        // removes original seats 4, 6, 2 and 1, leaving 0, 3, 5 and 7.
        if (count < 8)
        {
            RemovePlayerFromDeckAtStartOnly(4);
        }
        if (count < 7)
        {
            RemovePlayerFromDeckAtStartOnly(5);
        }
        if (count < 6)
        {
            RemovePlayerFromDeckAtStartOnly(2);
        }
        if (count < 5)
        {
            RemovePlayerFromDeckAtStartOnly(1);
        }
        
        for (int i = 0; i < players.Count; i++)
        {
            // Every seat starts with the selected table's buy-in, or with 80 when no PlayerData
            // exists.
            if(PlayerData.instance)
            {
                players[i].allMoney = PlayerData.instance.locations[PlayerData.instance.selectedLocation].tables[PlayerData.instance.selectedTable].buyIn;
            }
            else
            {
                players[i].allMoney = 80;
            }
        }
    }

    void RemovePlayerFromDeckAtStartOnly(int id)
    {
        players[id].gameObject.SetActive(false);
        players.RemoveAt(id);
    }

    public void SetCurrentPlayers()
    {
        allInCount = 0;
        curPlayers.Clear();

        for (int i = 0; i < players.Count; i++)
        {
            // Only seats with chips join the hand, but every seat's cards and flags are cleared.
            if (players[i].allMoney > 0)
            {
                curPlayers.Add(players[i]);
            }

            players[i].ClearCard();
        }

        if(GameController.instance)
        {
            // A human seat with no chips means a loss first; otherwise a single seat left with
            // chips means the human won.
            if (!curPlayers.Contains(players[GameController.instance.playerId]))
            {
                GameController.instance.LoseGame();
            }

            else if (curPlayers.Count <= 1)
            {
                GameController.instance.WinGame();
            }
        }        
    }

    public void SetPlayersCards()
    {
        StartCoroutine(SetPlayersCardsCoroutine());
    }

    IEnumerator SetPlayersCardsCoroutine()
    {
        var time = new WaitForSeconds(delayBetweenGoToNextPlayer);
        var halfTime = new WaitForSeconds(delayBetweenGoToNextPlayer * 0.5f);

        // Dealing starts at the seat after the dealer and wraps to 0, giving each seat two cards,
        // with a half delay between cards and a full delay between seats.
        int tempI = curDillerId;

        for (int i = 0; i < curPlayers.Count; i++)
        {
            tempI++;

            if (tempI >= curPlayers.Count)
            {
                tempI = 0;
            }

            for (int j = 0; j < playerCardsCount; j++)
            {
                // A seat with a Bot component gets its cards face down.
                curPlayers[tempI].AddCard(GameController.instance.cardsController.GetCard(),
                     curPlayers[tempI].GetComponent<Bot>());

                yield return halfTime;
            }

            yield return time;            
        }
    }

    public void SetActiveStartPlayer()
    {
        // First to act is the third seat after the dealer, after both blinds; for example, 5 seats
        // with dealer 3 give (3 + 3) % 5 = 1.
        curActivePlayerId = (curDillerId + 3) % curPlayers.Count;

        curPlayers[curActivePlayerId].OnPlayerActive();

        if (GameController.instance)
        {
            SetControlPanel();
        }
        else
        {
            if (curPlayers[curActivePlayerId] != players[TutorialController.instance.playerId])
            {
                BotStep();
            }
        }
    }

    public void SetActiveNextPlayer()
    {
        // The loop skips all-in seats, which cannot act, and checks for the end of the round at
        // each seat it lands on; it stops once the running controller reports the game ended.
        do
        {
            curPlayers[curActivePlayerId].OnPlayerWait();
            curActivePlayerId = ClampPlayerId(curActivePlayerId + 1);
            CheckEndBettingRound();
            curPlayers[curActivePlayerId].OnPlayerActive();
        }
        while (curPlayers[curActivePlayerId].isPlayerAllIn
        && (GameController.instance && !GameController.instance.isGameEnd
        || TutorialController.instance && !TutorialController.instance.isGameEnd));

        if(GameController.instance)
        {
            if(GameController.instance.isGameEnd)
            {
                curPlayers[curActivePlayerId].OnPlayerWait();
            }
            else
            {
                SetControlPanel();
            }
        }
        else
        {
            // In the tutorial, counting the learner's turns per level decides when the next
            // tutorial panel shows, and some steps preset the raise panel to the amount the lesson
            // expects.
            if (curPlayers[curActivePlayerId] == players[TutorialController.instance.playerId])
            {                
                playerTutSteps++;
                if (TutorialController.instance.curTutorialLevel == 0)
                {
                    if (playerTutSteps == 1)
                    {
                        raisePanel.curRaise = 8;
                        TutorialController.instance.ShowNextTutorialGO();
                    }
                    else if (playerTutSteps == 2 || playerTutSteps == 3)
                    {
                        TutorialController.instance.ShowNextTutorialGO();
                    }
                }
                else if (TutorialController.instance.curTutorialLevel == 1)
                {
                    if (playerTutSteps == 1 || playerTutSteps == 2 || playerTutSteps == 3)
                    {
                        TutorialController.instance.ShowNextTutorialGO();
                    }
                    else if (playerTutSteps == 4)
                    {
                        raisePanel.curRaise = 8;
                        TutorialController.instance.ShowNextTutorialGO();
                    }
                }
                else if (TutorialController.instance.curTutorialLevel == 2)
                {
                    if (playerTutSteps == 1 || playerTutSteps == 3)
                    {
                        TutorialController.instance.ShowNextTutorialGO();
                    }
                }
                else if (TutorialController.instance.curTutorialLevel == 3)
                {
                    if (playerTutSteps == 1)
                    {
                        TutorialController.instance.ShowNextTutorialGO();
                    }
                    else if (playerTutSteps == 2)
                    {
                        raisePanel.curRaise = 24;
                        TutorialController.instance.ShowNextTutorialGO();
                    }
                }
            }            
            else
            {
                BotStep();
            }
        }
        
    }

    public void SetControlPanel()
    {
        // The panel opens for the human seat, or for any seat when bots are turned off.
        if (curPlayers[curActivePlayerId] == players[GameController.instance.playerId] || !GameController.instance.withBots)
        {
            GameController.instance.audioController.PlayPlayerTurnSound();
            controlPanel.SetActiveContainer(true);
            // Call is offered only while the seat is behind the highest bet.
            controlPanel.SetActiveCallButton((curPlayers[curActivePlayerId].betMoney < GameController.instance.curHighestBet));

            // A raise needs at least the highest bet plus the big blind. With a highest bet of 40
            // and a big blind of 20 the minimum is 60, so a seat with 10 bet and 45 left has 55
            // and gets only the all-in button.
            if (GameController.instance.curHighestBet + GameController.instance.bigBlind < curPlayers[curActivePlayerId].betMoney + curPlayers[curActivePlayerId].allMoney)
            {
                raisePanel.SetActivePanel(true);
                raisePanel.SetRaisePanel(GameController.instance.curHighestBet + GameController.instance.bigBlind,
                    curPlayers[curActivePlayerId].allMoney);

                controlPanel.SetActiveAllInButton(false);
            }
            else
            {
                raisePanel.SetActivePanel(false);

                controlPanel.SetActiveAllInButton(true);
            }
        }
        else
        {
            controlPanel.SetActiveContainer(false);
            BotStep();
        }
    }

    void BotStep()
    {
        if(GameController.instance)
        {
            // Only seats that SetBots gave a Bot component act here.
            if (curPlayers[curActivePlayerId].GetComponent<Bot>())
            {
                curPlayers[curActivePlayerId].GetComponent<Bot>().MakeStep();
            }
        }
        else
        {
            if (TutorialController.instance.isGameEnd)
                return;

            // Tutorial scripts list only the bots, so seats past the learner's index shift down by
            // one; with the learner at 2, seat 3 reads script 2.
            int tutorialBotIndex = curActivePlayerId;
            if(curActivePlayerId > TutorialController.instance.playerId)
            {
                tutorialBotIndex--;
            }

            string step = TutorialController.instance.tutorialDatas[TutorialController.instance.curTutorialLevel].playersSteps[tutorialBotIndex]
                .stepName[TutorialController.instance.tutorialDatas[TutorialController.instance.curTutorialLevel].playersSteps[tutorialBotIndex].curStep];

            // Each scripted step is used up as it is read, so this bot's next turn reads the
            // following entry.
            TutorialController.instance.tutorialDatas[TutorialController.instance.curTutorialLevel].playersSteps[tutorialBotIndex].curStep++;
            if (step.CompareTo("Call") == 0)
            {
                // Invoke calls this controller's action method by name after 1, 2 or 3 whole
                // seconds, since Random.Range with ints excludes the upper bound; an unknown step
                // name leads to no action.
                Invoke("Call", Random.Range(1, 4));
            }
            else if (step.CompareTo("Check") == 0)
            {
                Invoke("Check", Random.Range(1, 4));
            }
            else if (step.CompareTo("Fold") == 0)
            {
                Invoke("Fold", Random.Range(1, 4));
            }
            else if (step.CompareTo("Raise") == 0)
            {
                Invoke("BotTutorialRaise", Random.Range(1, 4));
            }
        }
    }

    void SetActivePlayerById(int id)
    {
        curPlayers[curActivePlayerId].OnPlayerWait();
        curActivePlayerId = ClampPlayerId(id);
        curPlayers[curActivePlayerId].OnPlayerActive();
    }

    public void SetRandomDiller()
    {
        curDillerId = Random.Range(0, curPlayers.Count);
        globalDillerId = curDillerId;
        SetDillerPosition();
    }

    public void SetNextDiller()
    {
        globalDillerId = ClampPlayerId(globalDillerId + 1);
        curDillerId = globalDillerId;
        SetDillerPosition();
    }

    public void SetDillerById(int id)
    {
        globalDillerId = ClampPlayerId(id);
        curDillerId = globalDillerId;
        SetDillerPosition();
    }

    void SetDillerPosition()
    {
        // Each new dealer placement re-arms the rule that keeps the round open until someone acts.
        isCanFoldStartPlayer = true;
        if(GameController.instance)
        {
            GameController.instance.diller.SetDillerPosition(curPlayers[curDillerId].dillerPointRecTransform.position);
        }
        else
        {
            TutorialController.instance.diller.SetDillerPosition(curPlayers[curDillerId].dillerPointRecTransform.position);
        }
    }

    public void SetBlinds()
    {
        int tempI = curDillerId;

        // The small blind goes to the first seat after the dealer and the big blind to the second.
        for (int i = 0; i < 2; i++)
        {
            tempI = ClampPlayerId(tempI + 1);
            
            if(GameController.instance)
            {
                SetBlind(tempI, i == 0 ? GameController.instance.smallBlind : GameController.instance.bigBlind);
            }
            else
            {
                SetBlind(tempI, i == 0 ? TutorialController.instance.smallBlind : TutorialController.instance.bigBlind);
            }
        }
        
        if(GameController.instance)
        {
            // Only the main game sets the highest bet here; in the tutorial it is left to SetBet's
            // own update.
            GameController.instance.curHighestBet = GameController.instance.bigBlind;
        }

        // Action starts at the seat after the big blind, so the round closes when action comes
        // back to it.
        lastRaiseId = ClampPlayerId(tempI + 1);
    }

    void SetBlind(int tempI, int bet)
    {
        curPlayers[tempI].SetBet(bet);
    }

    public void RemovePlayerFromGame(Player player)
    {
        curPlayers.Remove(player);
    }

    void CheckEndBettingRound()
    {
        if (curActivePlayerId == lastRaiseId)
        {
            // Every seat still able to bet must match this amount for the round to end.
            int lastBetMoney = curPlayers[lastRaiseId].betMoney;

            Debug.Log("allinsCount: " + allInCount);
            // When all seats but at most one are all-in, no more betting can happen, so the
            // remaining stages are run through; unless the return below is taken, EndBettingRound
            // then adds a fourth GoToNextStage call.
            if (allInCount < curPlayers.Count - 1)
            {
                // Seats that are all-in are allowed to have lower bets.
                for (int i = 0; i < curPlayers.Count; i++)
                {
                    if (lastBetMoney != curPlayers[i].betMoney)
                    {
                        if (curPlayers[i].isPlayerAllIn)
                        {
                            continue;
                        }
                        else
                        {
                            Debug.Log("not end round - to small bet at " + i + " " + curPlayers[i].betMoney + "money");
                            return;
                        }
                    }                    
                }
            }
            else
            {
                EndGameBeforTime();
            }

            // When the others have folded, the hand ends even though nobody has acted.
            if (isCanFoldStartPlayer && curPlayers.Count > 1)
                return;

            EndBettingRound();
        }
    }

    public void EndBettingRound()
    {
        isCanFoldStartPlayer = true;
        // The next round starts at the seat after the dealer, which also becomes the closing seat.
        SetActivePlayerById(curDillerId + 1);
        lastRaiseId = ClampPlayerId(curDillerId + 1);


        if (GameController.instance)
        {
            GameController.instance.GoToNextStage();
        }
        else
        {
            TutorialController.instance.GoToNextStage();
        }        
    }

    void EndGameBeforTime()
    {
        if (GameController.instance)
        {
            GameController.instance.GoToNextStage();
            GameController.instance.GoToNextStage();
            GameController.instance.GoToNextStage();
        }
        else
        {
            TutorialController.instance.GoToNextStage();
            TutorialController.instance.GoToNextStage();
            TutorialController.instance.GoToNextStage();
        }        
    }

    public void Call()
    {
        curPlayers[curActivePlayerId].Call();
        // Any action other than a fold clears the rule that kept the round open before anyone
        // acted.
        isCanFoldStartPlayer = false;
        EndStep();
    }

    public void Check()
    {
        curPlayers[curActivePlayerId].Check();
        isCanFoldStartPlayer = false;
        EndStep();
    }

    public void Raise()
    {
        Raise(raisePanel.curRaise);
    }

    public void BotTutorialRaise()
    {
        int raiseAmount = 8;
        BotRaise(raiseAmount);
    }

    public void BotRaise(int raiseAmount)
    {
        Raise(raiseAmount);
    }

    void Raise(int raiseAmount)
    {
        curPlayers[curActivePlayerId].Raise(raiseAmount);

        // The round now closes only when action returns to the raiser.
        lastRaiseId = curActivePlayerId;
        isCanFoldStartPlayer = false;
        EndStep();
    }

    public void AllIn()
    {
        curPlayers[curActivePlayerId].AllIn();

        isCanFoldStartPlayer = false;
        EndStep();
    }

    public void Fold()
    {
        Debug.Log("remove player " + curPlayers[curActivePlayerId]);

        curPlayers[curActivePlayerId].Fold();


        // Fold removes the seat from curPlayers, so indexes above it drop by one. lastRaiseId
        // moves down to keep pointing at the same seat, and it moves to seat 0 when it pointed at
        // a removed last seat.
        if (lastRaiseId > curActivePlayerId)
        {
            lastRaiseId = ClampPlayerId(lastRaiseId - 1);
        }
        else if (lastRaiseId >= curPlayers.Count)
        {
            lastRaiseId = ClampPlayerId(lastRaiseId + 1);
        }


        // The dealer index shifts the same way when the dealer sat at or after the folded seat.
        if (curDillerId >= curActivePlayerId)
        {
            curDillerId = ClampPlayerId(curDillerId - 1);
        }

        // Stepping back one means the next advance lands on the seat that moved into the folded
        // index; seats A B C D with B folding leave A C D, active 0, and the next turn goes to C.
        curActivePlayerId = ClampPlayerId(curActivePlayerId - 1);

        foldCount++;

        if (TutorialController.instance && TutorialController.instance.curTutorialLevel == 0 && foldCount == 1)
        {
            TutorialController.instance.ShowNextTutorialGO();
        }
        EndStep();
    }

    void EndStep()
    {
        // Hands the turn over to the running controller's SetActiveNextPlayer.
        if(GameController.instance)
        {
            GameController.instance.SetActiveNextPlayer();
        }
        else
        {
            TutorialController.instance.SetActiveNextPlayer();
        }
    }

    int ClampPlayerId(int value)
    {
        // Wraps by one step: with 4 seats, 4 becomes 0 and -1 becomes 3.
        if (value >= curPlayers.Count)
        {
            return 0;
        }
        else if (value < 0)
        {
            return curPlayers.Count - 1;
        }
        else
        {
            return value;
        }
    }

    public IntArray GetAllBets()
    {        
        IntArray bets = new IntArray();
        // Bets are collected from every seat, including folded ones, and each seat's bet is
        // zeroed; the array follows the order of players.
        bets.array = new int[players.Count];
        
        for (int i = 0; i < players.Count; i++)
        {
            bets.array[i] = players[i].GetBetToBank();
        }

        return bets;
    }

    public void SetPossibleBanks(int idPlayer, int idBank)
    {
        players[idPlayer].possibleBanks = idBank;
    }

    /// <summary>
    /// The pot count is the highest pot index among seats in the hand plus one; for example, values
    /// 0, 2 and 1 give 3, and all zeros give 1.
    /// </summary>
    public int GetBankCount()
    {
        int tempBank = 0;

        for (int i = 0; i < curPlayers.Count; i++)
        {
            if (curPlayers[i].possibleBanks > tempBank)
            {
                tempBank = curPlayers[i].possibleBanks;
            }
        }
        return tempBank + 1;
    }

    public void SetBotNames(int playerId)
    {
        for (int i = 0; i < players.Count; i++)
        {
            if (i != playerId)
            {                
                players[i].SetBotInfo(botsInfos.GetBotInfo());

                float giftChance = Random.value;

                // Each bot has a 10% chance of showing a random gift from PlayerData's gifts.
                if (giftChance < 0.1f && players[i].giftImage && PlayerData.instance)
                {
                    players[i].giftImage.sprite = PlayerData.instance.gifts[Random.Range(0, PlayerData.instance.gifts.Count)].giftSprite;
                    players[i].giftImage.color = Color.white;
                }
            }
            else
            {
                players[i].SetName("You");

                if (PlayerData.instance)
                {
                    players[i].avatarImage.sprite = PlayerData.instance.avatars[PlayerData.instance.usedAvatarId].avatar;
                    
                    if(players[i].giftImage)
                    {
                        // A gift id of 0 means no gift, which is shown as a transparent image.
                        if (PlayerData.instance.usedGiftId > 0)
                        {                            
                            players[i].giftImage.sprite = PlayerData.instance.gifts[PlayerData.instance.usedGiftId].giftSprite;
                            players[i].giftImage.color = Color.white;
                        }
                        else
                        {
                            players[i].giftImage.color = new Color(1, 1, 1, 0);
                        }
                    }
                }                    
            }
        }
    }

    public void SetBots(int playerId)
    {
        // Bots get the Bot component after naming; the tutorial variant below adds none, so
        // tutorial bots act only through scripted steps.
        SetBotNames(playerId);

        for (int i = 0; i < players.Count; i++)
        {
            if (i != playerId)
            {
                players[i].gameObject.AddComponent<Bot>();
            }
        }
    }

    public void SetBotsForTutorial(int playerId)
    {
        SetBotNames(playerId);
    }

    public void OpenCards()
    {
        // Reveals the face sprites of every seat still in the hand, replacing any face-down ones.
        for (int i = 0; i < curPlayers.Count; i++)
        {
            for (int j = 0; j < curPlayers[i].cards.Count; j++)
            {
                curPlayers[i].cardsImages[j].sprite = curPlayers[i].cards[j].sprite;
            }
        }
    }

    public void SetPlayersCardsForTutorial(Card[] cards)
    {
        StartCoroutine(SetPlayersCardsForTutorialCoroutine(cards));
    }

    IEnumerator SetPlayersCardsForTutorialCoroutine(Card[] cards)
    {
        var time = new WaitForSeconds(delayBetweenGoToNextPlayer);
        var halfTime = new WaitForSeconds(delayBetweenGoToNextPlayer * 0.5f);

        // Tutorial dealing starts at seat 0 and uses the given cards in order, so seat i gets
        // cards 2i and 2i+1 and the array needs two cards per seat.
        int tempI = -1;
        int cardCounter = 0;

        for (int i = 0; i < curPlayers.Count; i++)
        {
            tempI++;

            if (tempI >= curPlayers.Count)
            {
                tempI = 0;
            }

            for (int j = 0; j < playerCardsCount; j++)
            {
                curPlayers[tempI].AddCardForTutorial(TutorialController.instance.cardsController.GetCardForTutorial(cards[cardCounter]));
                cardCounter++;
                yield return halfTime;
            }

            yield return time;
        }
    }
}

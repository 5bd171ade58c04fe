/*
 * Holds one seat's chips, current bet, hole cards and on-screen state, and carries out that seat's
 * actions. Betting goes through SetBet, which moves chips from the stack into the bet, raises the
 * shared highest bet and makes the seat all-in once its stack reaches zero. GetBetToBank later
 * hands the bet over and clears it. Shared values come from GameController.instance when it exists
 * and from TutorialController.instance otherwise. Action labels replace the name for a short time,
 * and a delayed call restores the name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
    private int _allMoney = 1000;
    /// <summary>
    /// Writing the stack also refreshes its label, so allMoneyText must be assigned before any
    /// write.
    /// </summary>
    public int allMoney
    {
        get
        {
            return _allMoney;
        }
        set
        {
            _allMoney = value;
            allMoneyText.text = allMoney.ToString();
        }
    }

    public bool isPlayerAllIn,
                isPlayerFold;
    public List<Card> cards = new List<Card>();
    public int betMoney;
    /// <summary>
    /// Reset to 0 each hand; PlayersController reads the highest value across seats to count pots.
    /// </summary>
    public int possibleBanks;
    
    public Image[] cardsImages;
    public RectTransform dillerPointRecTransform;
    public Text allMoneyText,
                betMoneyText;
    public Image avatarImage;
    public Text nameText;
    string playerName;
    public Image timerImage;
    public Text debugTypeText;
    public Image giftImage;

    [HideInInspector]
    public int lastBet;

    Color transparentColor = new Color(1, 1, 1, 0);

    void Start()
    {
        debugTypeText.gameObject.SetActive(Debug.isDebugBuild);
    }

    /// <summary>
    /// Seconds an action label stays before SetNameText restores the name.
    /// </summary>
    float actionTextTime = 2.5f;

    public void AddCard(Card card, bool isBot)
    {
        // The current card count picks the image slot, so the card is added only after the move; a
        // bot's card is shown with the face-down sprite.
        GameController.instance.MoveCard(GameController.instance.invetedCardStartPosition,                       
                     cardsImages[cards.Count].transform.position, 
                     cardsImages[cards.Count],
                     isBot ? GameController.instance.invertedCardSprite : card.sprite);

        cards.Add(card);
    }

    public void AddCardForTutorial(Card card)
    {
        // Only tutorial levels 2 and 3 hide cards, and then only those of seats other than the
        // learner's; other levels deal every card face up.
        bool isWantToOpenCard = (TutorialController.instance.curTutorialLevel == 2
            || TutorialController.instance.curTutorialLevel == 3);
        TutorialController.instance.MoveCard(TutorialController.instance.invetedCardStartPosition,
                     cardsImages[cards.Count].transform.position,
                     cardsImages[cards.Count],
                     (isWantToOpenCard && TutorialController.instance.playersController.players[TutorialController.instance.playerId] != this)
                     ? TutorialController.instance.invertedCardSprite
                     : card.sprite);

        cards.Add(card);
    }

    public void ClearCard()
    {
        possibleBanks = 0;
        isPlayerAllIn = false;
        isPlayerFold = false;
        // This runs after the flags are cleared, so a seat with chips gets its white avatar back
        // and a seat with no chips is shown folded.
        OnPlayerWait();

        for (int i = 0; i < cardsImages.Length; i++)
        {
            cardsImages[i].color = transparentColor;
        }

        cards.Clear();
    }

    public void SetBet(int value)
    {
        // Example: stack 100 and value 30 give a bet 30 higher and a stack of 70; with stack 20
        // and value 30, the else branch pushes the whole 20 instead.
        if (allMoney >= value)
        {
            betMoney += value;
            betMoneyText.text = betMoney.ToString();
            allMoney -= value;

            if(GameController.instance)
            {
                if (betMoney >= GameController.instance.curHighestBet)
                {
                    GameController.instance.curHighestBet = betMoney;
                }
            }
            else
            {
                if (betMoney >= TutorialController.instance.curHighestBet)
                {
                    TutorialController.instance.curHighestBet = betMoney;
                }
            }
        }
        else
        {
            Debug.Log("haven't money " + gameObject.name + " | need " + value + "  have " + allMoney);
            betMoney += allMoney;
            betMoneyText.text = betMoney.ToString();
            allMoney -= allMoney;
        }

        if (GameController.instance)
        {
            GameController.instance.audioController.PlayBetSound();
        }
        else
        {
            TutorialController.instance.audioController.PlayBetSound();
        }
        
        // Reaching a zero stack by either branch makes the seat all-in, and AllIn keeps the seat
        // from being counted twice.
        if (allMoney == 0)
        {
            AllIn();
        }
    }

    public int GetBetToBank()
    {
        // Keeps the amount in lastBet before zeroing the bet, then returns it for the pot.
        int tempBet = betMoney;
        lastBet = betMoney;
        betMoney = 0;
        betMoneyText.text = betMoney.ToString();

        return tempBet;
    }

    public void Call()
    {
        SetActionText("Call");

        int needSetBet;
        if( GameController.instance)
        {
            // Amount needed to match: with a highest bet of 40 and 10 already bet, SetBet is asked
            // for 30, which becomes a short all-in if fewer chips remain.
            needSetBet = GameController.instance.curHighestBet - betMoney;
        }
        else
        {
            needSetBet = TutorialController.instance.curHighestBet - betMoney;
        }
        SetBet(needSetBet);

        // This second AllIn call returns at once when SetBet has already made the seat all-in.
        if (allMoney == 0)
        {
            AllIn();
        }
    }

    public void Check()
    {
        if(GameController.instance)
        {
            GameController.instance.audioController.PlayCheckSound();
        }
        else
        {
            TutorialController.instance.audioController.PlayCheckSound();
        }
        
        SetActionText("Check");
    }

    public void Raise(int value)
    {
        SetBet(value);
    }

    public void AllIn()
    {
        // Returning here keeps allInCount from counting one seat twice.
        if (isPlayerAllIn)
            return;

        // The flag is set before the SetBet call below, so SetBet's own zero-stack call to AllIn
        // returns at once instead of recursing.
        isPlayerAllIn = true;

        (GameController.instance ? GameController.instance.playersController : TutorialController.instance.playersController).allInCount++;

        if (allMoney > 0)
        {
            SetBet(allMoney);
        }

        // This records the seat's total street bet at the moment it goes all-in, after any
        // remaining chips have been pushed in.
        // The tutorial pays out no pots, so only the main game splits them at the all-in.
        if (GameController.instance)
        {
            GameController.instance.deck.allIns.Add(betMoney);
        }
        OnPlayerAllIn();
    }

    public void Fold()
    {
        if(GameController.instance)
        {
            GameController.instance.audioController.PlayFoldSound();
            // Removing the seat from curPlayers is what takes it out of turn order for the rest of
            // the hand.
            GameController.instance.playersController.RemovePlayerFromGame(this);
        }
        else
        {
            TutorialController.instance.audioController.PlayFoldSound();
            TutorialController.instance.playersController.RemovePlayerFromGame(this);
        }
        OnPlayerFold();
    }

    public void OnPlayerActive()
    {
        timerImage.fillAmount = 1;
    }

    public void OnPlayerWait()
    {
        // All-in seats keep their label, seats with no chips are shown folded and the rest get a
        // white avatar; every branch empties the timer.
        if (isPlayerAllIn)
        {
            OnPlayerAllIn();
        }
        else if (allMoney <= 0)
        {
            OnPlayerFold();
        }
        else if (!isPlayerAllIn)
        {
            avatarImage.color = Color.white;
        }
        timerImage.fillAmount = 0;
    }

    void OnPlayerFold()
    {
        SetActionText("Fold");
        isPlayerFold = true;
        avatarImage.color = Color.gray;
        timerImage.fillAmount = 0;
    }

    void OnPlayerAllIn()
    {
        SetActionText("All in");
    }

    public void OnPlayerWin()
    {

    }

    public void SetBotInfo(BotInfo botInfo)
    {
        avatarImage.sprite = botInfo.avatar;
        SetName(botInfo.name);
    }

    public void SetName(string name)
    {
        playerName = name;
        SetNameText();
    }

    private void SetNameText()
    {
        nameText.text = playerName;
    }

    void SetActionText(string text)
    {
        nameText.text = text;        
        // Invoke looks the method up by its name string, so renaming SetNameText stops the name
        // from coming back.
        Invoke("SetNameText", actionTextTime);
    }

    public int moneyToSet = 1000;
    /// <summary>
    /// Context-menu helper that sets the stack to moneyToSet, refreshing the label through the
    /// property.
    /// </summary>
    [ContextMenu("SetMoney")]
    public void SetMoney()
    {
        allMoney = moneyToSet;
    }
}

/*
 * Awake records the face-down card and starts a coroutine that sets up the level's hand. It sets
 * five seats, the bots, the dealer, the blinds and the scripted hole cards, waits out the deal and
 * activates the start player. Outside callers then drive the hand: SetActiveNextPlayer moves the
 * turn, and GoToNextStage banks the bets and lays the fixed flop, turn and river, then opens the
 * cards. MoveCard flies a clone of the card back to an image, and ShowNextTutorialGO steps through
 * the hints. curStageId counts the streets across GoToNextStage calls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

/// <summary>
/// Runs the tutorial table in GameController's place: one scripted hand a level, with the bots'
/// steps, the board and the hole cards fixed, and hints shown on the player's turns.
/// </summary>
public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach the tutorial without a reference.
    /// </summary>
    public static TutorialController instance;

    /// <summary>
    /// One bot's scripted steps, "Call", "Check", "Fold" or "Raise", taken in turn.
    /// </summary>
    [System.Serializable]
    public class PlayerSteps
    {
        public string[] stepName;
        /// <summary>
        /// Starts at 0; it is the index in stepName of the bot's next step.
        /// </summary>
        public int curStep;

        public PlayerSteps(params string[] stepName)
        {
            this.stepName = stepName;
        }
    }

    /// <summary>
    /// playersCards holds two cards a seat from seat 0 on; playersSteps one entry a bot, by the
    /// bot's place in the hand with the player left out.
    /// </summary>
    [System.Serializable]
    public class TutorialData
    {
        /// <summary>
        /// The seat index handed to SetDillerById: level 1 deals from seat 1, level 2 from seat 0.
        /// </summary>
        public int dillerId;
        /// <summary>
        /// Ten cards for the five seats, seat k getting cards 2k and 2k+1. In the first level seat
        /// 0 holds two aces, and seat 1 holds the king of clubs and the queen of diamonds.
        /// </summary>
        public Card[] playersCards;
        public Card[] flop;
        public Card[] turn;
        public Card[] river;
        /// <summary>
        /// Four entries, one for each bot at the five-seat table.
        /// </summary>
        public PlayerSteps[] playersSteps;
    }

    public CardsController cardsController;
    public PlayersController playersController;
    public Deck deck;
    public AudioController audioController;
    public Diller diller;

    public int playerId;
    public int curTutorialLevel;
    public int smallBlind = 2;
    public int bigBlind = 4;
    [HideInInspector]
    public int curHighestBet;
    public bool isGameEnd;

    public GameObject invertedCardGO;
    [HideInInspector]
    public Vector2 invetedCardStartPosition;
    [HideInInspector]
    public Sprite invertedCardSprite;

    // The hints, shown one after another.
    public GameObject[] tutorialGOs;

    /// <summary>
    /// One hand per level, indexed by curTutorialLevel, so levels run 0 to 3. Any other level makes
    /// the coroutine's first lookup throw IndexOutOfRangeException.
    /// </summary>
    public TutorialData[] tutorialDatas = new TutorialData[] {
        new TutorialData {
            dillerId = 1,
            playersCards = new Card[] { new Card(Suit.Spades, CardValue.a, null), new Card(Suit.Hearts, CardValue.a, null),
                new Card(Suit.Clubs, CardValue.K, null), new Card(Suit.Diamonds, CardValue.Q, null),
                new Card(Suit.Hearts, CardValue.c9, null), new Card(Suit.Clubs, CardValue.c9, null),
                new Card(Suit.Diamonds, CardValue.c7, null), new Card(Suit.Spades, CardValue.c2, null),
                new Card(Suit.Spades, CardValue.J, null), new Card(Suit.Hearts, CardValue.c4, null) },
            flop = new Card[] { new Card(Suit.Diamonds, CardValue.a, null), new Card(Suit.Diamonds, CardValue.c9, null), new Card(Suit.Clubs, CardValue.c5, null) },
            turn = new Card[] { new Card(Suit.Spades, CardValue.K, null) },
            river = new Card[] { new Card(Suit.Hearts, CardValue.c3, null) },
            playersSteps = new PlayerSteps[] { new PlayerSteps("Call", "Check", "Call", "Check"),
                                               new PlayerSteps("Call", "Check", "Raise", "Check"),
                                               new PlayerSteps("Call", "Check", "Call", "Check"),
                                               new PlayerSteps("Fold") } },
        new TutorialData {
            dillerId = 0,
            playersCards = new Card[] { new Card(Suit.Hearts, CardValue.K, null), new Card(Suit.Hearts, CardValue.Q, null),
                new Card(Suit.Clubs, CardValue.a, null), new Card(Suit.Diamonds, CardValue.c5, null),
                new Card(Suit.Diamonds, CardValue.J, null), new Card(Suit.Clubs, CardValue.J, null),
                new Card(Suit.Spades, CardValue.c8, null), new Card(Suit.Spades, CardValue.c7, null),
                new Card(Suit.Clubs, CardValue.TEN, null), new Card(Suit.Diamonds, CardValue.c2, null) },
            flop = new Card[] { new Card(Suit.Hearts, CardValue.J, null), new Card(Suit.Hearts, CardValue.TEN, null), new Card(Suit.Spades, CardValue.c4, null) },
            turn = new Card[] { new Card(Suit.Clubs, CardValue.c2, null) },
            river = new Card[] { new Card(Suit.Hearts, CardValue.a, null) },
            playersSteps = new PlayerSteps[] { new PlayerSteps("Call", "Check", "Check", "Call", "Check", "Call"),
                                               new PlayerSteps("Check", "Check", "Raise", "Check", "Call"),
                                               new PlayerSteps("Call", "Check", "Call", "Check", "Call"),
                                               new PlayerSteps("Call", "Check", "Call", "Check", "Call") } },
        new TutorialData {
            dillerId = 3,
            playersCards = new Card[] { new Card(Suit.Diamonds, CardValue.c8, null), new Card(Suit.Clubs, CardValue.c8, null),
                new Card(Suit.Spades, CardValue.a, null), new Card(Suit.Spades, CardValue.K, null),
                new Card(Suit.Clubs, CardValue.Q, null), new Card(Suit.Clubs, CardValue.J, null),
                new Card(Suit.Hearts, CardValue.c6, null), new Card(Suit.Hearts, CardValue.c5, null),
                new Card(Suit.Diamonds, CardValue.TEN, null), new Card(Suit.Spades, CardValue.c9, null) },
            flop = new Card[] { new Card(Suit.Hearts, CardValue.c8, null), new Card(Suit.Diamonds, CardValue.K, null), new Card(Suit.Clubs, CardValue.c3, null) },
            turn = new Card[] { new Card(Suit.Spades, CardValue.c3, null) },
            river = new Card[] { new Card(Suit.Hearts, CardValue.c2, null) },
            playersSteps = new PlayerSteps[] { new PlayerSteps("Call", "Check", "Call", "Check"),
                                               new PlayerSteps("Call", "Check", "Call", "Check"),
                                               new PlayerSteps("Call", "Check", "Call", "Check"),
                                               new PlayerSteps("Call", "Check", "Raise", "Check") } },
        new TutorialData {
            dillerId = 4,
            playersCards = new Card[] { new Card(Suit.Hearts, CardValue.c7, null), new Card(Suit.Hearts, CardValue.c6, null),
                new Card(Suit.Diamonds, CardValue.a, null), new Card(Suit.Spades, CardValue.Q, null),
                new Card(Suit.Clubs, CardValue.K, null), new Card(Suit.Diamonds, CardValue.K, null),
                new Card(Suit.Clubs, CardValue.c4, null), new Card(Suit.Diamonds, CardValue.c4, null),
                new Card(Suit.Hearts, CardValue.J, null), new Card(Suit.Clubs, CardValue.c2, null) },
            flop = new Card[] { new Card(Suit.Hearts, CardValue.c5, null), new Card(Suit.Hearts, CardValue.c8, null), new Card(Suit.Clubs, CardValue.c9, null) },
            turn = new Card[] { new Card(Suit.Diamonds, CardValue.Q, null) },
            river = new Card[] { new Card(Suit.Spades, CardValue.c2, null) },
            playersSteps = new PlayerSteps[] { new PlayerSteps("Check", "Call", "Check", "Check"),
                                               new PlayerSteps("Call", "Call", "Check", "Check"),
                                               new PlayerSteps("Call", "Call", "Check", "Check"),
                                               new PlayerSteps("Call", "Call", "Check", "Check") } } };

    /// <summary>
    /// Starts at -1 so that the first ShowNextTutorialGO hides nothing and shows hint 0.
    /// </summary>
    int curTutorialGOId = -1;
    /// <summary>
    /// 0 is before the flop. GoToNextStage raises it to 1 at the flop, 2 at the turn, 3 at the
    /// river and 4 at the end.
    /// </summary>
    int curStageId;
    /// <summary>
    /// Set once the cards are dealt, so the first SetActiveNextPlayer starts at the start player
    /// instead of advancing.
    /// </summary>
    bool isJustStart;
    int playersAtTheDeck = 5;
    /// <summary>
    /// Seconds a moved card takes to reach its image; the deal wait also counts it.
    /// </summary>
    float cardDelay = 0.4f;

    void Awake()
    {
        instance = this;

        invetedCardStartPosition = invertedCardGO.transform.position;
        invertedCardSprite = invertedCardGO.GetComponent<Image>().sprite;

        StartCoroutine(StartTutorialCoroutine());
    }

    private IEnumerator StartTutorialCoroutine()
    {
        cardsController.Init();

        playersController.SetPlayerCount(playersAtTheDeck);
        playersController.SetCurrentPlayers();
        playersController.SetBotsForTutorial(playerId);

        deck.ClearDeck();

        playersController.SetDillerById(tutorialDatas[curTutorialLevel].dillerId);
        playersController.SetBlinds();
        playersController.SetPlayersCardsForTutorial(tutorialDatas[curTutorialLevel].playersCards);

        isJustStart = true;
        // Waits for the deal, as GameController does.
        yield return new WaitForSeconds((playersController.curPlayers.Count * playersController.delayBetweenGoToNextPlayer + cardDelay) * 2);
        SetActiveNextPlayer();
    }

    public void SetActiveNextPlayer()
    {
        // The first call after the deal starts the hand at the start player.
        if (isJustStart)
        {
            isJustStart = false;
            playersController.SetActiveStartPlayer();
        }
        else
        {
            playersController.SetActiveNextPlayer();
        }
    }

    public void GoToNextStage()
    {
        // The street's bets go into the bank before the stage changes and the highest bet resets.
        deck.AddBankMoney(playersController.GetAllBets().array.ToList());

        curStageId++;
        curHighestBet = 0;

        // One call per street: the first lays the flop, the second the turn and the third the
        // river. The fourth ends the hand and calls OpenCards. A fifth call matches no case and
        // only banks the bets.
        switch (curStageId)
        {
            case 1://flop
                deck.SetFlop(tutorialDatas[curTutorialLevel].flop);
                break;
            case 2://turn
                deck.SetTurn(tutorialDatas[curTutorialLevel].turn);
                break;
            case 3://river
                deck.SetRiver(tutorialDatas[curTutorialLevel].river);
                break;
            case 4://end game
                isGameEnd = true;
                playersController.OpenCards();
                break;
        }
    }

    public void MoveCard(Vector2 startPosition, Vector2 endPosition, Image targetImage, Sprite targetSprite)
    {
        audioController.PlayMoveCardSound();

        // The clone is made from the card back under the same parent, so it looks the same and
        // moves in the same space, while the template itself stays put.
        GameObject cardGO = Instantiate(invertedCardGO, invertedCardGO.transform.parent);
        RectTransform cardRectTransform = cardGO.GetComponent<RectTransform>();
        cardRectTransform.position = startPosition;
        // The clone tweens over cardDelay seconds. Only when it lands does the target get its
        // sprite and an opaque white color, so the card face appears just as the flying back is
        // destroyed.
        cardRectTransform.DOMove(endPosition, cardDelay).OnComplete(() =>
        {
            targetImage.sprite = targetSprite;
            targetImage.color = Color.white;
            Destroy(cardGO);
        });
    }

    /// <summary>
    /// Hides the hint shown and shows the next one.
    /// </summary>
    public void ShowNextTutorialGO()
    {
        // Skips hiding on the first call, when no hint is shown yet.
        if (curTutorialGOId >= 0)
        {
            tutorialGOs[curTutorialGOId].SetActive(false);
        }
        // Scenes builds four hints, so the fourth call shows the last one, Hint4.
        curTutorialGOId++;
        tutorialGOs[curTutorialGOId].SetActive(true);
    }
}

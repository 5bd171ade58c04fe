/*
 * Builds each scene's objects when EngineHost loads it, after Host.Start has registered these
 * builders under the scene names. Every object is made through Make as a root or a child, so
 * Host.Find and Host.Show reach it by name while it is active in the hierarchy. BuildGame and
 * BuildTutorial both put their controllers on one root object and call BuildTable, which adds the
 * shared components there and fills their fields with seats, board images, banks and panels. The
 * game path then adds its menus, most of them inactive until a button or script shows them.
 * BuildMenu reads PlayerData.instance, so the PlayerData object must exist first.
 */
using System;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene builders: they lay out the objects whose fields the scripts read, as the scene files
/// would, with blank sprites named for what they show, and wire each button.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// BuildTutorial copies this into TutorialController.curTutorialLevel. Host.Start sets it
    /// before loading, and it must be 0 to 3, the four entries of tutorialDatas.
    /// </summary>
    public static int tutorialLevel;

    /// <summary>
    /// A null parent leaves the object at the root. x and y are local to the parent, so a seat's
    /// card at (-20, 40) sits 20 left of and 40 above its seat.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    static Text MakeText(string name, Transform parent, float x = 0, float y = 0)
    {
        return Make(name, parent, x, y).AddComponent<Text>();
    }

    /// <summary>
    /// A null spriteName leaves the sprite empty. Host.Show prints an Image only when it has a
    /// sprite, an alpha above zero and a fill above zero, so such an image stays off the printed
    /// screen until a script gives it a sprite.
    /// </summary>
    static Image MakeImage(string name, Transform parent, string spriteName, float x = 0, float y = 0)
    {
        Image image = Make(name, parent, x, y).AddComponent<Image>();
        image.sprite = spriteName == null ? null : new Sprite(spriteName);
        return image;
    }

    /// <summary>
    /// The button's object gets no Text or Image, so Host.Show lists it only under Buttons, and
    /// only while it is active and interactable.
    /// </summary>
    static Button MakeButton(string name, Transform parent, UnityAction action)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(action);
        return button;
    }

    /// <summary>
    /// Deactivating the object hides it and every child later made under it from Host.Find and
    /// Host.Show until a script activates it.
    /// </summary>
    static GameObject MakeHidden(string name, Transform parent, string spriteName)
    {
        GameObject gameObject = MakeImage(name, parent, spriteName).gameObject;
        gameObject.SetActive(false);
        return gameObject;
    }

    public static void BuildGame()
    {
        GameObject gameGO = new GameObject("Game");
        GameController gameController = gameGO.AddComponent<GameController>();
        BuildTable(gameGO, gameController);
    }

    public static void BuildTutorial()
    {
        GameObject gameGO = new GameObject("Tutorial");
        TutorialController tutorialController = gameGO.AddComponent<TutorialController>();
        // The level picks the tutorialDatas entry for the dealer, the hole cards, the board and
        // the bots' steps.
        tutorialController.curTutorialLevel = tutorialLevel;
        // Passing null leaves out the gift buttons, fast bets, menus and the hiding of Controls,
        // so in the tutorial the check, call, raise and fold buttons are active from the start.
        BuildTable(gameGO, null);

        tutorialController.cardsController = gameGO.GetComponent<CardsController>();
        tutorialController.playersController = gameGO.GetComponent<PlayersController>();
        tutorialController.deck = gameGO.GetComponent<Deck>();
        tutorialController.audioController = gameGO.GetComponent<AudioController>();
        // Dealer and FaceDownCard are active root objects made by BuildTable just above, so
        // Host.Find reaches them by name.
        tutorialController.diller = Host.Find("Dealer").GetComponent<Diller>();
        tutorialController.invertedCardGO = Host.Find("FaceDownCard");
        // Four hidden hints, Hint1 to Hint4, which ShowNextTutorialGO shows one at a time in this
        // order.
        tutorialController.tutorialGOs = new GameObject[4];
        for (int i = 0; i < tutorialController.tutorialGOs.Length; i++)
        {
            tutorialController.tutorialGOs[i] = MakeHidden("Hint" + (i + 1), null, "hint " + (i + 1));
        }
    }

    /// <summary>
    /// The table that the game and the tutorial share; the game's parts that the tutorial has no
    /// use for are laid out only when gameController is given.
    /// </summary>
    static void BuildTable(GameObject gameGO, GameController gameController)
    {
        BackController backController = gameGO.AddComponent<BackController>();
        backController.backImage = MakeImage("Background", null, null);
        backController.tableImage = MakeImage("TableImage", null, null);
        backController.backSprites = new Sprite[] { new Sprite("background 1"), new Sprite("background 2"), new Sprite("background 3") };
        backController.tableSprites = new Sprite[] { new Sprite("table 1"), new Sprite("table 2"), new Sprite("table 3"), new Sprite("table 4") };

        CardsController cardsController = gameGO.AddComponent<CardsController>();
        cardsController.cardsSprites = new Sprite[52];
        // Sprite i is value i % 13 of suit i / 13, named from the enums. For example, i = 47 gives
        // value 8 and suit 3, "TEN of Spades". The 52 sprites therefore run through Hearts,
        // Diamonds, Clubs and Spades in turn, two to ace in each.
        for (int i = 0; i < 52; i++)
        {
            cardsController.cardsSprites[i] = new Sprite((CardValue)(i % 13) + " of " + (Suit)(i / 13));
        }

        BotsInfos botsInfos = gameGO.AddComponent<BotsInfos>();
        for (int i = 1; i <= 7; i++)
        {
            botsInfos.maleAvatars.Add(new Sprite("male avatar " + i));
            botsInfos.femaleAvatars.Add(new Sprite("female avatar " + i));
        }

        AudioController audioController = gameGO.AddComponent<AudioController>();
        audioController.audioSource = gameGO.AddComponent<AudioSource>();
        audioController.ingameBackgroundClip = new AudioClip("background music");
        audioController.moveCardClip = new AudioClip("move card");
        audioController.betClip = new AudioClip("bet");
        audioController.checkClip = new AudioClip("check");
        audioController.foldClip = new AudioClip("fold");
        audioController.playerTurnClip = new AudioClip("your turn");

        // This is the card back at (0, 200). GameController and TutorialController get it as
        // invertedCardGO, and TutorialController clones it for each card it moves.
        Image faceDownCard = MakeImage("FaceDownCard", null, "back", 0, 200);

        GameObject dealerGO = Make("Dealer", null);
        Diller diller = dealerGO.AddComponent<Diller>();
        // The cast needs the object's transform to be a RectTransform; otherwise it throws
        // InvalidCastException. BuildSeat relies on the same cast for each seat.
        diller.dillerRecTransform = (RectTransform)dealerGO.transform;

        PlayersController playersController = gameGO.AddComponent<PlayersController>();
        playersController.botsInfos = botsInfos;
        for (int i = 0; i < 8; i++)
        {
            // Seat i lies at angle π × (1.5 + i / 4) on an ellipse 400 wide and 250 high. Seat 0
            // at 1.5π is (0, -250) and seat 1 at 1.75π is (283, -177). Seat 2 is (400, 0), seat 4
            // is (0, 250) and seat 6 is (-400, 0).
            double angle = Math.PI * (1.5 + i / 4.0);
            // At some of these angles, such as cos(1.5π), the result comes out a hair below zero,
            // so rounding gives -0. Adding 0f turns -0 into 0, so printed positions show 0 rather
            // than -0.
            playersController.players.Add(BuildSeat(i, (float)Math.Round(400 * Math.Cos(angle)) + 0f, (float)Math.Round(250 * Math.Sin(angle)) + 0f, gameController != null));
        }

        Deck deck = gameGO.AddComponent<Deck>();
        deck.cardsImages = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            deck.cardsImages[i] = MakeImage("Board" + (i + 1), null, null, -120 + 60 * i, 40);
        }
        deck.banks = new Bank[9];
        for (int i = 0; i < deck.banks.Length; i++)
        {
            deck.banks[i] = new Bank();
            deck.banks[i].bankMoneyText = MakeText("Bank" + i, null);
            deck.banks[i].chipImageGO = MakeHidden("Bank" + i + "Chips", null, "chips");
        }

        GameObject controlPanelGO = Make("ControlPanel", null);
        ControlPanel controlPanel = controlPanelGO.AddComponent<ControlPanel>();
        playersController.controlPanel = controlPanel;
        // The four action buttons and the raise panel are children of Controls, so hiding that
        // container hides them all at once.
        controlPanel.controllsContainerGO = Make("Controls", controlPanelGO.transform);
        Transform controls = controlPanel.controllsContainerGO.transform;
        controlPanel.CheckButtonGO = MakeButton("Check", controls, playersController.Check).gameObject;
        controlPanel.CallButtonGO = MakeButton("Call", controls, playersController.Call).gameObject;
        controlPanel.RaiseButtonGO = MakeButton("Raise", controls, playersController.Raise).gameObject;
        controlPanel.FoldButtonGO = MakeButton("Fold", controls, playersController.Fold).gameObject;

        GameObject raisePanelGO = MakeImage("RaisePanel", controls, "raise panel").gameObject;
        RaisePanel raisePanel = raisePanelGO.AddComponent<RaisePanel>();
        playersController.raisePanel = raisePanel;
        raisePanel.raiseText = MakeText("RaiseAmount", raisePanelGO.transform);

        // The tutorial stops here. Its Controls stay active, and it gets no all-in, fast bets,
        // gift buttons or menus.
        if (gameController == null)
        {
            return;
        }
        // In the game the controls start hidden. No action button, including AllIn made just
        // below, can be clicked until a script activates the container.
        controlPanel.controllsContainerGO.SetActive(false);
        controlPanel.AllInButtonGO = MakeButton("AllIn", controls, playersController.AllIn).gameObject;
        GameObject fastBetPanelGO = MakeHidden("FastBetPanel", raisePanelGO.transform, "fast bets");
        raisePanel.fastBetPanel = fastBetPanelGO.AddComponent<FastBetPanel>();
        MakeButton("FastBets", raisePanelGO.transform, () => raisePanel.fastBetPanel.SetActive(true));
        // Each fast-bet button also carries a Text, in the order 25, 50, 75 that
        // RaisePanel.SetRaisePanel fills through indices 0, 1 and 2. Host.Show prints that text
        // and also lists the button while it is active and interactable.
        raisePanel.fastBetPanel.betTexts = new Text[] {
            MakeButton("Bet25", fastBetPanelGO.transform, raisePanel.fastBetPanel.SetBet25).gameObject.AddComponent<Text>(),
            MakeButton("Bet50", fastBetPanelGO.transform, raisePanel.fastBetPanel.SetBet50).gameObject.AddComponent<Text>(),
            MakeButton("Bet75", fastBetPanelGO.transform, raisePanel.fastBetPanel.SetBet75).gameObject.AddComponent<Text>() };

        gameController.cardsController = cardsController;
        gameController.playersController = playersController;
        gameController.audioController = audioController;
        gameController.deck = deck;
        gameController.diller = diller;
        gameController.invertedCardGO = faceDownCard.gameObject;
        gameController.stepTimer = gameGO.AddComponent<StepTimer>();
        gameController.combinationsController = gameGO.AddComponent<CombinationsController>();
        gameController.possibleCombinationsController = gameGO.AddComponent<PossibleCombinationsController>();
        gameController.winnerGO = Make("Winner", null, 0, -1000);

        LoseWinController loseWinController = gameGO.AddComponent<LoseWinController>();
        gameController.loseWinController = loseWinController;
        loseWinController.WinMenuGO = MakeHidden("WinMenu", null, "you win");
        loseWinController.LoseMenuGO = MakeHidden("LoseMenu", null, "you lose");
        // The win and lose menus each have buttons named Restart and Menu. Both menus start
        // hidden, so while only one is shown, these names reach its buttons.
        MakeButton("Restart", loseWinController.WinMenuGO.transform, gameController.RestartGame);
        MakeButton("Menu", loseWinController.WinMenuGO.transform, gameController.ToMainMenu);
        gameController.restartButtonGO = MakeButton("Restart", loseWinController.LoseMenuGO.transform, gameController.RestartGame).gameObject;
        MakeButton("Menu", loseWinController.LoseMenuGO.transform, gameController.ToMainMenu);

        MakeButton("Help", null, gameController.ShowHelpMenu);
        gameController.helpMenuGO = MakeHidden("HelpMenu", null, "help");
        MakeButton("HelpClose", gameController.helpMenuGO.transform, gameController.HideHelpMenu);
        MakeButton("Exit", null, gameController.ShowExitMenu);
        gameController.exitPanelGO = MakeHidden("ExitPanel", null, "exit");
        MakeButton("ExitOk", gameController.exitPanelGO.transform, gameController.OnOkExitMenuButtonClick);
        MakeButton("ExitCancel", gameController.exitPanelGO.transform, gameController.HideExitMenu);
        MakeButton("Shop", null, gameController.ShowShopPanel);
        gameController.shopPanelGO = MakeHidden("ShopPanel", null, "shop");
        Make("ShopMenu", gameController.shopPanelGO.transform).AddComponent<ShopMenu>();
        MakeButton("ShopClose", gameController.shopPanelGO.transform, gameController.HideShopPanel);
    }

    /// <summary>
    /// Every part is named after its seat, for example Seat3Card1, so names stay distinct across
    /// the eight seats and Host.Find can reach each one.
    /// </summary>
    static Player BuildSeat(int id, float x, float y, bool withGift)
    {
        string name = "Seat" + id;
        GameObject seatGO = Make(name, null, x, y);
        Player player = seatGO.AddComponent<Player>();
        player.cardsImages = new Image[] { MakeImage(name + "Card1", seatGO.transform, null, -20, 40), MakeImage(name + "Card2", seatGO.transform, null, 20, 40) };
        player.dillerPointRecTransform = (RectTransform)seatGO.transform;
        player.avatarImage = MakeImage(name + "Avatar", seatGO.transform, null);
        player.nameText = MakeText(name + "Name", seatGO.transform, 0, -30);
        player.allMoneyText = MakeText(name + "Money", seatGO.transform, 0, -50);
        player.betMoneyText = MakeText(name + "Bet", seatGO.transform, 0, 70);
        player.debugTypeText = MakeText(name + "Type", seatGO.transform, 0, -70);
        player.timerImage = MakeImage(name + "Timer", seatGO.transform, "timer");
        player.timerImage.fillAmount = 0;
        // Only the game's seats get a gift button. It has a Button but no sprite yet, so Host.Show
        // lists it only among buttons.
        if (withGift)
        {
            player.giftImage = MakeImage(name + "Gift", seatGO.transform, null, 40, 0);
            player.giftImage.gameObject.AddComponent<Button>();
            player.giftImage.gameObject.AddComponent<GiftButton>();
        }
        return player;
    }

    public static void BuildMenu()
    {
        StaticMenu staticMenu = new GameObject("Menu").AddComponent<StaticMenu>();
        staticMenu.avatarImage = MakeImage("Avatar", null, null);
        staticMenu.levelText = MakeText("Level", null);
        staticMenu.moneyText = MakeText("Gold", null);
        staticMenu.LuckyBonusButton = Make("LuckyBonus", null).AddComponent<Button>();
        staticMenu.LuckyBonusTimerText = MakeText("LuckyBonusTimer", null);

        // The VIP panel starts hidden. The VIP and VIPClose buttons show and hide it, and the rows
        // made below go with it.
        GameObject vipPanelGO = MakeHidden("VIPPanel", null, "vip panel");
        MakeButton("VIP", null, () => vipPanelGO.SetActive(true));
        MakeButton("VIPClose", vipPanelGO.transform, () => vipPanelGO.SetActive(false));
        VIPCenterMenu vipCenterMenu = vipPanelGO.AddComponent<VIPCenterMenu>();
        vipCenterMenu.SelectedColor = new Color(1, 0.8f, 0, 1);
        // One row per VIP tier. This needs PlayerData.instance already set, so Host.Start makes
        // the PlayerData object before any scene is loaded.
        vipCenterMenu.elements = new VIPUIElement[PlayerData.instance.vipLevelsInfos.Length];
        for (int i = 0; i < vipCenterMenu.elements.Length; i++)
        {
            string name = "VIP" + (i + 1);
            Image rowImage = MakeImage(name, vipPanelGO.transform, "vip row");
            VIPUIElement element = rowImage.gameObject.AddComponent<VIPUIElement>();
            element.selectedImage = rowImage;
            element.vipLevelNameText = MakeText(name + "Name", rowImage.transform);
            element.vipLevelImage = MakeImage(name + "Image", rowImage.transform, null);
            element.chipsBonusText = MakeText(name + "ChipsBonus", rowImage.transform);
            element.luckyBonusText = MakeText(name + "LuckyBonus", rowImage.transform);
            element.VIPPointsText = MakeText(name + "Points", rowImage.transform);
            element.VIPPointsTextGO = element.VIPPointsText.gameObject;
            element.checkImageGO = MakeImage(name + "Check", rowImage.transform, "check").gameObject;
            vipCenterMenu.elements[i] = element;
        }

        StarsManager starsManager = new GameObject("Rating").AddComponent<StarsManager>();
        starsManager.stars = new GameObject[5];
        for (int i = 0; i < starsManager.stars.Length; i++)
        {
            // Each lambda captures num, a fresh copy of i. Capturing i itself would make every
            // star report 5, the loop's final value.
            int num = i;
            starsManager.stars[i] = MakeImage("Star" + (i + 1), null, "star").gameObject;
            starsManager.stars[i].AddComponent<Button>().onClick.AddListener(() => starsManager.OnClicked(num));
        }

        DemoScript demoScript = new GameObject("AvatarPicker").AddComponent<DemoScript>();
        demoScript.frame = MakeImage("Frame", null, null);
        MakeButton("Gallery", null, demoScript.OpenGalleryButton);
        MakeButton("Quit", null, demoScript.Exit);
    }

    public static void BuildBasics()
    {
        Basics basics = new GameObject("Basics").AddComponent<Basics>();
        basics.cubeA = Make("CubeA", null, -2, 0).transform;
        basics.cubeB = Make("CubeB", null, 2, 0).transform;
    }

    public static void BuildSequences()
    {
        Sequences sequences = new GameObject("Sequences").AddComponent<Sequences>();
        sequences.target = Make("Target", null).transform;
    }
}

/*
 * Holds the board cards and the pots for a round. ClearDeck empties the card images, the board
 * list, the pending all-ins and every pot. SetFlop, SetTurn and SetRiver deal three, one and one
 * cards through GameController, while their overloads taking a card array deal the given cards
 * through TutorialController. AddBankMoney moves a betting round's bets into the pots, splitting
 * them into side pots at the all-in amounts gathered in allIns, and GetBank pays a pot out and
 * empties it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Deck : MonoBehaviour
{
    /// <summary>
    /// Board cards in deal order; its count picks the image slot for the next card.
    /// </summary>
    public List<Card> cards = new List<Card>();
    /// <summary>
    /// Pots in creation order; the open pot is banks[curUseBankCount] and lower indices hold capped
    /// pots.
    /// </summary>
    public Bank[] banks;

    public Image[] cardsImages;

    /// <summary>
    /// All-in amounts for the current round; AddBankMoney removes repeats, sorts and then clears
    /// it, so it must be filled before each call.
    /// </summary>
    public List<int> allIns = new List<int>();

    /// <summary>
    /// Index of the open pot; grows by the number of distinct all-in amounts in each AddBankMoney
    /// call.
    /// </summary>
    private int curUseBankCount;

    /// <summary>
    /// White with zero alpha, hiding an empty card slot.
    /// </summary>
    private Color transparentColor = new Color(1, 1, 1, 0);

    private int banksCount;

    private int[] tempArr;

    public void ClearDeck()
    {
        curUseBankCount = 0;
        for (int i = 0; i < cardsImages.Length; i++)
        {
            cardsImages[i].sprite = null;
            cardsImages[i].color = transparentColor;
        }

        if (GameController.instance)
        {
            tempArr = new int[GameController.instance.playersAtTheDeck];
        }
        else
        {
            tempArr = new int[5];
        }

        allIns.Clear();
        cards.Clear();
        ClearBanks();
    }

    private void ClearBanks()
    {
        for (int i = 0; i < banks.Length; i++)
        {
            banks[i].bankMoney = 0;
            banks[i].bankMoneyText.text = string.Empty;
            if (banks[i].chipImageGO)
            {
                banks[i].chipImageGO.SetActive(false);
            }

            // Only the first pot shows its zero amount; the rest show nothing.
            if (i == 0)
            {
                banks[i].bankMoneyText.text = banks[i].bankMoney.ToString();
            }
        }
    }

    private void AddCard(Card card)
    {
        // The target slot is cards.Count taken before the Add below, which is the first free
        // image.
        GameController.instance.MoveCard(GameController.instance.invetedCardStartPosition, cardsImages[cards.Count].transform.position, cardsImages[cards.Count], card.sprite);
        cards.Add(card);
    }
    private void AddCardForTutorial(Card card)
    {
        TutorialController.instance.MoveCard(TutorialController.instance.invetedCardStartPosition, cardsImages[cards.Count].transform.position, cardsImages[cards.Count], card.sprite);
        cards.Add(card);
    }

    private void PutCardAtBoard(int count)
    {
        for (int i = 0; i < count; i++)
        {
            AddCard(GameController.instance.cardsController.GetCard());
        }
    }

    private void PutCardAtBoardForTutorial(Card[] cards)
    {
        for (int i = 0; i < cards.Length; i++)
        {
            AddCardForTutorial(TutorialController.instance.cardsController.GetCardForTutorial(cards[i]));
        }
    }

    public void SetFlop()
    {
        PutCardAtBoard(3);
    }

    public void SetFlop(Card[] cards)
    {
        PutCardAtBoardForTutorial(cards);
    }

    public void SetTurn()
    {
        PutCardAtBoard(1);
    }

    public void SetTurn(Card[] cards)
    {
        PutCardAtBoardForTutorial(cards);
    }

    public void SetRiver()
    {
        PutCardAtBoard(1);
    }

    public void SetRiver(Card[] cards)
    {
        PutCardAtBoardForTutorial(cards);
    }

    /// <summary>
    /// Splits each player's bet in bets across pots using the all-in amounts as caps; bets is
    /// indexed by player position.
    /// </summary>
    public void AddBankMoney(List<int> bets)
    {
        Debug.Log("startAddToBank");

        #region AddOrderedList

        // The backwards walk removes repeats until each all-in amount appears once, so two players
        // all-in for 100 make a single cap.
        for (int i = allIns.Count - 1; i >= 0; i--)
        {
            if (allIns.FindAll(a => a == allIns[i]).Count > 1)
            {
                allIns.Remove(allIns[i]);
            }
        }

        allIns = allIns.OrderBy(a => a).ToList();

        int orderedCount = allIns.Count;

        // This call's capped pots are banks[old count] through banks[old count + caps - 1]; the
        // open pot moves to banks[curUseBankCount], which must exist in the array.
        curUseBankCount += orderedCount;

        Debug.Log("ordered grouping all ins count = " + orderedCount);
        for (int i = 0; i < allIns.Count; i++)
        {
            Debug.Log(allIns[i]);
        }
        #endregion

        if (orderedCount > 0)
        {

            // Each bet is cut into layers between consecutive caps. Example with caps {50, 100}
            // and a starting count of 0: a bet of 150 adds 50 to bank 0, 50 to bank 1 and 50 to
            // the open bank 2; a bet of 100 adds 50 and 50 and stops; a bet of 70 adds 50 then 20;
            // a bet of 30 adds 30 to bank 0.
            for (int i = 0; i < bets.Count; i++)
            {
                for (int j = 0; j < allIns.Count; j++)
                {
                    if (bets[i] > allIns[j])
                    {
                        // The layer size is this cap minus the previous cap.
                        banks[curUseBankCount - allIns.Count + j].bankMoney += allIns[j];

                        if (j - 1 >= 0)
                        {
                            banks[curUseBankCount - allIns.Count + j].bankMoney -= allIns[j - 1];
                        }

                        banks[curUseBankCount - allIns.Count + j].bankMoneyText.text = banks[curUseBankCount - allIns.Count + j].bankMoney.ToString();
                        if (banks[curUseBankCount - allIns.Count + j].chipImageGO)
                        {
                            banks[curUseBankCount - allIns.Count + j].chipImageGO.SetActive(true);
                        }

                        // Passes the index one past the pot just filled, since this bet went
                        // beyond this cap.
                        SetPossibleBanks(i, curUseBankCount - allIns.Count + j + 1);

                        // Whatever lies above the highest cap goes to the new open pot.
                        if (j == allIns.Count - 1)
                        {
                            banks[curUseBankCount].bankMoney += (bets[i] - allIns[j]);
                            banks[curUseBankCount].bankMoneyText.text = banks[curUseBankCount].bankMoney.ToString();
                            if (banks[curUseBankCount].chipImageGO)
                            {
                                banks[curUseBankCount].chipImageGO.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        if (bets[i] == allIns[j])
                        {
                            banks[curUseBankCount - allIns.Count + j].bankMoney += allIns[j];

                            if (j - 1 >= 0)
                            {
                                banks[curUseBankCount - allIns.Count + j].bankMoney -= allIns[j - 1];
                            }

                            banks[curUseBankCount - allIns.Count + j].bankMoneyText.text = banks[curUseBankCount - allIns.Count + j].bankMoney.ToString();
                            if (banks[curUseBankCount - allIns.Count + j].chipImageGO)
                            {
                                banks[curUseBankCount - allIns.Count + j].chipImageGO.SetActive(true);
                            }

                            if (!GameController.instance.playersController.players[i].isPlayerAllIn)
                            {
                                SetPossibleBanks(i, curUseBankCount - allIns.Count + j + 1);
                            }
                            // The bet ends exactly at this cap, so higher pots get nothing from
                            // it.
                            break;
                        }
                        else if (bets[i] < allIns[j])
                        {
                            // The bet falls between the previous cap and this one, so this pot
                            // takes only the part above the previous cap.
                            banks[curUseBankCount - allIns.Count + j].bankMoney += bets[i];

                            if (j - 1 >= 0)
                            {
                                banks[curUseBankCount - allIns.Count + j].bankMoney -= allIns[j - 1];
                            }

                            banks[curUseBankCount - allIns.Count + j].bankMoneyText.text = banks[curUseBankCount - allIns.Count + j].bankMoney.ToString();
                            if (banks[curUseBankCount - allIns.Count + j].chipImageGO)
                            {
                                banks[curUseBankCount - allIns.Count + j].chipImageGO.SetActive(true);
                            }

                            if (!GameController.instance.playersController.players[i].isPlayerAllIn)
                            {
                                SetPossibleBanks(i, curUseBankCount - allIns.Count + j + 1);
                            }
                            break;
                        }
                    }
                    
                }
            }
        }
        else
        {
            // With no all-ins every bet goes whole into the open pot.
            for (int i = 0; i < bets.Count; i++)
            {
                banks[curUseBankCount].bankMoney += bets[i];
                banks[curUseBankCount].bankMoneyText.text = banks[curUseBankCount].bankMoney.ToString();
                if (banks[curUseBankCount].chipImageGO)
                {
                    banks[curUseBankCount].chipImageGO.SetActive(true);
                }
            }
        }


        // Pots holding no money get their label and chip hidden.
        for (int i = 0; i < banks.Length; i++)
        {
            if (banks[i].bankMoney <= 0)
            {
                banks[i].bankMoneyText.text = string.Empty;
                if (banks[i].chipImageGO)
                {
                    banks[i].chipImageGO.SetActive(false);
                }
            }
        }

        allIns.Clear();
        Debug.Log("end add to bank");
    }

    private void SetPossibleBanks(int playerId, int possibleBankId)
    {
        GameController.instance.playersController.SetPossibleBanks(playerId, possibleBankId);
    }

    /// <summary>
    /// Returns a pot's amount and empties it, so a second call for the same pot returns 0.
    /// </summary>
    public int GetBank(int bankId)
    {
        int temp = banks[bankId].bankMoney;
        banks[bankId].bankMoney = 0;
        banks[bankId].bankMoneyText.text = string.Empty;
        if (banks[bankId].chipImageGO)
        {
            banks[bankId].chipImageGO.SetActive(false);
        }
        return temp;
    }
}

/*
 * Rates a poker hand made of a player's cards plus the board cards, storing the rank in
 * curCombinationRange and a deciding card value in curCombinationCardValue. CheckCombinations
 * resets all public results, merges the two card lists, then runs the analysis helpers in a fixed
 * order: value counts, then equal-value groups, then the straight, then the flush, which reads the
 * straight result. The rank checks then run from lowest to highest, and each passing check
 * overwrites the rank, so the last one to pass, the best hand, is what stays.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CombinationsController : MonoBehaviour
{
    /// <summary>
    /// Hand rank from 0, when no check passes, up to 9 for a royal flush, following the numbered
    /// checks; -1 until CheckCombinations runs.
    /// </summary>
    public int curCombinationRange = -1;
    /// <summary>
    /// Written by several helpers in turn, so the last writer wins: the highest grouped value, then
    /// the straight's top value if there is one, then the flush's top value if there is one.
    /// </summary>
    public int curCombinationCardValue = -1;

    /// <summary>
    /// Values of all cards sorted highest first, rebuilt by FindStreet.
    /// </summary>
    public int[] maxCardsValue;

    public List<Card> cards = new List<Card>();

    public bool isFiveCardOneSuit;
    public bool isStraightOneSuit;
    /// <summary>
    /// Top five values of the flush suit, highest first; unused slots stay -1.
    /// </summary>
    public int[] fiveCardsOneSuit;

    public int fourEqualsCardValueId = -1;

    /// <summary>
    /// Filled in ascending value order with -1 for empty slots; two slots, so at most two triples
    /// fit.
    /// </summary>
    public int[] threeEqualsCardValueIds;

    /// <summary>
    /// Pair values in ascending order; three slots, -1 when empty.
    /// </summary>
    public int[] twoEqualsCardValueIds;

    /// <summary>
    /// Highest value that appears exactly once, or -1.
    /// </summary>
    public int highCard = -1;

    /// <summary>
    /// Lowest value of the highest straight, the ace value for an ace-to-five straight, or -1.
    /// </summary>
    public int streetStartCardValue = -1;

    /// <summary>
    /// Per-suit counts indexed by the suit's integer value, so suits must map to 0 through 3.
    /// </summary>
    private int[] suitCounts;

    /// <summary>
    /// Per-value counts indexed 0 through 12.
    /// </summary>
    private int[] equalsCardValueCount;

    /// <summary>
    /// Counts of triples and pairs from FindEqualsCard; twoCount drives the pair checks.
    /// </summary>
    private int threeCount;
    private int twoCount;

    private int[] streets;

    public void CheckCombinations(List<Card> playerCards, List<Card> deckCards)
    {
        // Everything is reset first so no result from the previous hand leaks into this one.
        cards.Clear();
        curCombinationRange = -1;
        curCombinationCardValue = -1;
        isFiveCardOneSuit = false;
        isStraightOneSuit = false;
        fourEqualsCardValueId = -1;
        highCard = -1;
        streetStartCardValue = -1;
         fiveCardsOneSuit = new int[] { -1, -1, -1, -1, -1 };
         threeEqualsCardValueIds = new int[] { -1, -1 };
         twoEqualsCardValueIds = new int[] { -1, -1, -1 };

        cards.AddRange(playerCards);
        cards.AddRange(deckCards);

        // Order matters: FindEqualsCard needs the counts, CheckFiveCardOneSuit reads
        // streetStartCardValue set by FindStreet, and FindStreet needs at least one card.
        CalculateCountEqualsCardValue();
        FindEqualsCard();
        FindStreet();
        isFiveCardOneSuit = CheckFiveCardOneSuit();

        curCombinationRange = 0;

        CheckPair();               //1
        CheckTwoPair();            //2
        CheckThreeOfAKind();       //3
        CheckStraight();           //4
        CheckFlush();              //5
        CheckFullHouse();          //6
        CheckFourOfAKind();        //7
        CheckStraightFlush();      //8
        CheckRoyalFlush();         //9
    }

    /// <summary>
    /// Returns true when a suit holds five or more cards, and only then also fills fiveCardsOneSuit
    /// and isStraightOneSuit; the scan stops at the first suit to reach five.
    /// </summary>
    private bool CheckFiveCardOneSuit()
    {
        int actualSuit = -1;
        bool isFiveCards = false;

        suitCounts = new int[4];

        for (int i = 0; i < cards.Count; i++)
        {
            suitCounts[(int)cards[i].suit]++;
            if (suitCounts[(int)cards[i].suit] >= 5)
            {
                // The flush's highest value becomes the deciding value, overwriting what the
                // earlier helpers stored.
                curCombinationCardValue = (int)cards.FindAll(a => a.suit == cards[i].suit)
                    .OrderByDescending(a => a.value).First().value;
                actualSuit = (int)cards[i].suit;
                isFiveCards = true;
                break;
            }
        }

        if(!isFiveCards)
        {
            return false;
        }

        List<Card> curCards = new List<Card>();

        for (int i = 0; i < cards.Count; i++)
        {
            if((int)cards[i].suit == actualSuit)
            {
                curCards.Add(cards[i]);
            }
        }

        List<Card> curCardsOrderByDes = curCards.OrderByDescending(a => a.value).ToList();

        // A straight flush needs the straight's five values in this suit; the wheel's start, 12,
        // wraps to 0.
        isStraightOneSuit = streetStartCardValue != -1 && Enumerable.Range(streetStartCardValue, 5).All(v => curCards.Exists(a => (int)a.value == v % 13));

        // Copies at most five values, so a flush of six or seven cards keeps only its top five.
        for (int i = 0; i < 5 && i < curCards.Count; i++)
        {
            fiveCardsOneSuit[i] = (int)curCardsOrderByDes[i].value;
        }

        return true;
    }

    /// <summary>
    /// Example: two cards of value 3 give equalsCardValueCount[3] == 2; a value outside 0 to 12
    /// would fall out of range.
    /// </summary>
    private void CalculateCountEqualsCardValue()
    {
        equalsCardValueCount = new int[13];
        for (int i = 0; i < cards.Count; i++)
        {
            equalsCardValueCount[(int)cards[i].value]++;
        }
    }

    /// <summary>
    /// Scans values from low to high, so each overwrite of curCombinationCardValue and highCard
    /// leaves the highest match. Example: counts of 2 at value 3, 2 at value 9 and 1 at value 11
    /// give pairs {3, 9, -1}, twoCount 2, curCombinationCardValue 9 and highCard 11.
    /// </summary>
    private void FindEqualsCard()
    {
        threeCount = 0;
        twoCount = 0;
        for (int i = 0; i < equalsCardValueCount.Length; i++)
        {
            if (equalsCardValueCount[i] == 4)
            {
                curCombinationCardValue = i;
                fourEqualsCardValueId = i;
            }
            else if (equalsCardValueCount[i] == 3)
            {
                curCombinationCardValue = i;
                threeEqualsCardValueIds[threeCount] = i;
                threeCount++;
            }
            else if (equalsCardValueCount[i] == 2)
            {
                curCombinationCardValue = i;
                twoEqualsCardValueIds[twoCount] = i;
                twoCount++;
            }
            else if (equalsCardValueCount[i] == 1)
            {
                highCard = i;
            }
        }
    }

    /// <summary>
    /// ContextMenu also lets it run from the component's Inspector menu.
    /// </summary>
    [ContextMenu("FindStreet")]
    private void FindStreet()
    {
        // Sorted highest first; First below throws if there are no cards.
        List<Card> cardsInOrder = cards.OrderByDescending(a => a.value).ToList();

        bool isFindA2345 = false;

        maxCardsValue = new int[cardsInOrder.Count];

        for (int i = 0; i < cardsInOrder.Count; i++)
        {
            maxCardsValue[i] = (int)cardsInOrder[i].value;
        }

        // The ace-to-five straight is found by enum names: the top card must be the ace, and c2
        // through c5 must all be present.
        if (cardsInOrder.First().value.ToString() == "a")
        {
            if (cardsInOrder.Find(a => a.value.ToString() == "c2") != null)
            {
                if (cardsInOrder.Find(a => a.value.ToString() == "c3") != null)
                {
                    if (cardsInOrder.Find(a => a.value.ToString() == "c4") != null)
                    {
                        if (cardsInOrder.Find(a => a.value.ToString() == "c5") != null)
                        {
                            // Set before the normal search, so a regular straight found below
                            // overwrites it.
                            curCombinationCardValue = 4;
                            isFindA2345 = true;
                        }
                    }
                }
            }
        }

        // Walks backwards and drops a card while its value still appears more than once, leaving
        // one card per value so the consecutive-value test sees real gaps.
        for (int i = cardsInOrder.Count - 1; i >= 0; i--)
        {
            if (cardsInOrder.FindAll(a => a.value == cardsInOrder[i].value).Count > 1)
            {
                cardsInOrder.Remove(cardsInOrder[i]);
            }
        }

        // Each start index needs four more cards after it, so there are Count - 4 windows; the
        // first match is the highest straight since the list is descending, and its fifth card is
        // the start value.
        for (int i = 0; i < cardsInOrder.Count - 4; i++)
        {
            // Example: values 11, 10, 9, 8, 7 differ from the first by -1 to -4, so the start
            // value is 7.
            if (((int)cardsInOrder[i+1].value - (int)cardsInOrder[i].value == -1) &&
                ((int)cardsInOrder[i+2].value - (int)cardsInOrder[i].value == -2) &&
                ((int)cardsInOrder[i+3].value - (int)cardsInOrder[i].value == -3) &&
                ((int)cardsInOrder[i+4].value - (int)cardsInOrder[i].value == -4))
            {
                streetStartCardValue = (int)cardsInOrder[i + 4].value;
                break;
            }
        }

        // A regular straight wins over the ace-to-five one; its top value is start + 4, so a start
        // of 7 gives 11.
        if (streetStartCardValue != -1)
        {
            curCombinationCardValue = streetStartCardValue + 4;
        }
        else if (isFindA2345)
        {
            // For the ace-to-five straight the start is the ace value, which the suited-straight
            // test wraps around to the low cards.
            streetStartCardValue = (int)CardValue.a;
        }
    }

    private void CheckRoyalFlush()
    {
        // A start value of TEN means the straight ends on the ace.
        if (isStraightOneSuit && streetStartCardValue == (int)CardValue.TEN)
        {
            curCombinationRange = 9;
        }
    }

    /// <summary>
    /// Any suited straight not starting at TEN, the ace-to-five one included.
    /// </summary>
    private void CheckStraightFlush()
    {
        if (isStraightOneSuit && streetStartCardValue != (int)CardValue.TEN)
        {
            curCombinationRange = 8;
        }
    }

    private void CheckFourOfAKind()
    {
        if (fourEqualsCardValueId != -1)
        {
            curCombinationRange = 7;
        }
    }

    private void CheckFullHouse()
    {
        // A second three of a kind serves as the pair.
        if (threeEqualsCardValueIds[0] != -1 && (twoEqualsCardValueIds[0] != -1 || threeEqualsCardValueIds[1] != -1))
        {
            curCombinationRange = 6;
        }
    }

    private void CheckFlush()
    {
        if (isFiveCardOneSuit)
        {
            curCombinationRange = 5;
        }
    }

    /// <summary>
    /// Also passes for the ace-to-five straight, since FindStreet stores the ace as its start.
    /// </summary>
    private void CheckStraight()
    {
        if (streetStartCardValue != -1)
        {
            curCombinationRange = 4;
        }
    }

    private void CheckThreeOfAKind()
    {
        if (threeEqualsCardValueIds[0] != -1)
        {
            curCombinationRange = 3;
        }
    }

    /// <summary>
    /// twoCount counts pairs, so three pairs still rank as two pair.
    /// </summary>
    private void CheckTwoPair()
    {
        if (twoCount >= 2)
        {
            curCombinationRange = 2;
        }
    }

    private void CheckPair()
    {
        if (twoCount >= 1)
        {
            curCombinationRange = 1;
        }
    }
}

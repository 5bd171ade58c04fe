/*
 * Rates a hand made of optional player cards plus board cards, leaving a rank from 0 to 9 in
 * curCombinationRange and a related card value in curCombinationCardValue. CheckCombinations
 * resets all state, builds per-value counts, fills the matched-value slots and the straight start,
 * and then runs the rank checks from lowest to highest. Each check only overwrites the rank, so
 * the last one that matches sets the final value. Card values index a 13-slot count array and
 * suits a 4-slot array.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PossibleCombinationsController : MonoBehaviour {
    public int[] maxCardsValue;

    public bool isFiveCardOneSuit;
    public bool isStraightOneSuit;

    public int[] threeEqualsCardValueIds;

    public int[] twoEqualsCardValueIds;

    public int curCombinationRange = -1;
    public int curCombinationCardValue = -1;

    /// <summary>
    /// Counts per suit and per card value, rebuilt on each call.
    /// </summary>
    int[]   suitCounts,
            equalsCardValueCount;

    int twoCount, threeCount;

    public List<Card> cards = new List<Card>();

    public int fourEqualsCardValueId = -1;

    public int highCard = -1;

    int[] streets;
    public int streetStartCardValue = -1;

    public void CheckCombinations(List<Card> playerCards, List<Card> deckCards)
    {
        cards.Clear();
        curCombinationRange = -1;
        curCombinationCardValue = -1;
        isFiveCardOneSuit = false;
        isStraightOneSuit = false;
        fourEqualsCardValueId = -1;
        highCard = -1;
        streetStartCardValue = -1;
        // Fresh -1 slots on each call; their lengths of two and three cap how many values
        // FindEqualsCard records.
        threeEqualsCardValueIds = new int[] { -1, -1 };
        twoEqualsCardValueIds = new int[] { -1, -1, -1 };

        // With null player cards, only the board is rated.
        if (playerCards != null)
            cards.AddRange(playerCards);
        
        cards.AddRange(deckCards);

        // Counts must exist before FindEqualsCard runs, and FindStreet must run before
        // CheckFiveCardOneSuit, which reads streetStartCardValue.
        CalculateCountEqualsCardValue();

        FindEqualsCard();
        FindStreet();

        isFiveCardOneSuit = CheckFiveCardOneSuit();

        // Base rank 0; with both a straight (4) and a flush (5), the later check leaves 5.
        curCombinationRange = 0;

        CheckPair();

        CheckTwoPair();

        CheckThreeOfAKind();

        CheckStraight();

        CheckFlush();


        CheckFullHouse();

        CheckFourOfAKind();

        CheckStraightFlush();

        CheckRoyalFlush();
    }

    private bool CheckFiveCardOneSuit()
    {
        suitCounts = new int[4];         

        for (int i = 0; i < cards.Count; i++)
        {
            suitCounts[(int)cards[i].suit]++;            

            if (suitCounts[(int)cards[i].suit] >= 4)
            {
                // The card value becomes the highest card of this suit.
                curCombinationCardValue = (int)cards.FindAll(c => c.suit == cards[i].suit).OrderByDescending(a => a.value).First().value;
                // The straight can be a flush too when four of its five values are in this suit.
                isStraightOneSuit = streetStartCardValue != -1 && cards.Count(c => c.suit == cards[i].suit && (int)c.value >= streetStartCardValue && (int)c.value <= streetStartCardValue + 4) >= 4;
                return true;
            }            
        }

        return false;
    }

    private void CalculateCountEqualsCardValue()
    {
        // Card values must fall in 0 to 12, one slot each.
        equalsCardValueCount = new int[13];
     
        for (int i = 0; i < cards.Count; i++)
        {
            equalsCardValueCount[(int)cards[i].value]++;
        }
    }
 
    void FindEqualsCard()
    {
        threeCount = 0;
        twoCount = 0;

        // The loop runs from low values to high, so curCombinationCardValue ends on the highest
        // value that fills a slot; once a slot array is full, further values of that count are
        // passed over.
        for (int i = 0; i < equalsCardValueCount.Length; i++)
        {
            if (equalsCardValueCount[i] == 3)
            {
                curCombinationCardValue = i;
                fourEqualsCardValueId = i;
            }
            else if (equalsCardValueCount[i] == 2)
            {
                if (threeCount < threeEqualsCardValueIds.Length)
                {
                    curCombinationCardValue = i;
                    threeEqualsCardValueIds[threeCount] = i;
                    threeCount++;
                }
                else
                {
                    continue;
                }
            }
            else if (equalsCardValueCount[i] == 1)
            {
                if (twoCount < twoEqualsCardValueIds.Length)
                {
                    curCombinationCardValue = i;
                    twoEqualsCardValueIds[twoCount] = i;
                    twoCount++;
                }
                else
                {
                    continue;
                }
            }
        }        
    }

    [ContextMenu("FindStreet")]
    void FindStreet()
    {
        // The cards are sorted from high to low, and the loop checks windows of four cards with
        // one card per value.
        List<Card>  cardsTemp = cards.OrderByDescending(a => a.value).ToList();

        // Every card value sorted high to low, with duplicates kept.
        maxCardsValue = new int[cardsTemp.Count];

        for (int i = 0; i < cardsTemp.Count; i++)
        {
            maxCardsValue[i] = (int)cardsTemp[i].value;
        }

        // Keeps one card per value so that a pair does not break a run.
        cardsTemp = cardsTemp.GroupBy(a => a.value).Select(a => a.First()).ToList();

        for (int i = 0; i < cardsTemp.Count - 3; i++)
        {
            // A window passes when its four values lie within five in a row, so one more card at
            // most makes the straight. For example, values 9,8,6,5 give 5 - 9 = -4, so 5 is the
            // start; an ace-high window starts at TEN. The first, highest matching window wins.
            if ((int)cardsTemp[i + 3].value - (int)cardsTemp[i].value >= -4)
            {
                // The start is capped at TEN, so a window above that still reports a TEN start.
                streetStartCardValue = System.Math.Min((int)cardsTemp[i + 3].value, (int)CardValue.TEN);
                break;
            }
        }

        if (streetStartCardValue != -1)
        {
            Debug.Log("Find " + streetStartCardValue + " street");
            // The straight's top card: the start value plus 4.
            curCombinationCardValue = streetStartCardValue + 4;
            return;
        }
    }

    void CheckRoyalFlush()
    {
        // Rank 9 needs the suited straight to start at TEN; CheckStraightFlush takes every other
        // start.
        if (isStraightOneSuit && streetStartCardValue == (int)CardValue.TEN)
        {
            curCombinationRange = 9;
        }
    }

    void CheckStraightFlush()
    {
        if (isStraightOneSuit && streetStartCardValue != (int)CardValue.TEN && streetStartCardValue != -1)
        {
            curCombinationRange = 8;
        }
    }

    void CheckFourOfAKind()
    {
        if (fourEqualsCardValueId != -1)
        {
            curCombinationRange = 7;
        } 
    }

    void CheckFullHouse()
    {
        if (threeEqualsCardValueIds[0] != -1 && twoEqualsCardValueIds[0] != -1)
        {
            curCombinationRange = 6;
        }
    }

    void CheckFlush()
    {
        if (isFiveCardOneSuit)
        {
            curCombinationRange = 5;
        }
    }

    void CheckStraight()
    {
        if (streetStartCardValue != -1)
        {
            curCombinationRange = 4;
        }
    }

    void CheckThreeOfAKind()
    {
        if(threeEqualsCardValueIds[0] != -1)
        {
            curCombinationRange = 3;
        }
    }

    void CheckTwoPair()
    {
        // Reads twoCount, the number of values FindEqualsCard stored in twoEqualsCardValueIds.
        if (twoCount >= 2)
        {
            curCombinationRange = 2;
        }        
    }

    void CheckPair()
    {
        if (twoCount >= 1)
        {
            curCombinationRange = 1;
        }        
    }
}

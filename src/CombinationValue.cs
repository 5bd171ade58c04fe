/*
 * Records one evaluated hand: its owner, range and card value, plus slots for the values forming
 * fours, threes, pairs, a flush or a straight, where -1 marks an empty slot.
 */
using UnityEngine;

[System.Serializable]
public class CombinationValue
{
    public int ownerId;
    public int range;
    public int cardValue;
    public int fourEqualsCardValueId = -1;
    public int[] threeEqualsCardValueIds;
    public int[] twoEqualsCardValueIds;
    public int[] fiveCardsOneSuit;
    public int streetStartCardValue = -1;

    public CombinationValue()
    {
        fourEqualsCardValueId = -1;
        streetStartCardValue = -1;
        threeEqualsCardValueIds = new int[] { -1, -1 };
        twoEqualsCardValueIds = new int[] { -1, -1, -1 };
        fiveCardsOneSuit = new int[] { -1, -1, -1, -1, -1 };
    }
}

/*
 * Builds and deals a 52-card deck. Init refills cards with every suit and value pair and shuffles
 * them. GetCard removes and returns a random remaining card, while GetCardForTutorial removes a
 * card with a given suit and value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CardsController : MonoBehaviour
{
    public Sprite[] cardsSprites;

    public List<Card> cards = new List<Card>();

    int suitCount = 4;
    int cardValueCount = 13;

    public void Init()
    {
        SetCards();
    }

    void SetCards()
    {
        cards.Clear();

        for (int i = 0; i < suitCount; i++)
        {
            for (int j = 0; j < cardValueCount; j++)
            {
                // Sprites are looked up in suit-major order, so cardsSprites needs 52 entries
                // grouped by suit; for example, suit 2 with value 5 uses index 31.
                cards.Add(new Card((Suit)i, (CardValue)j, cardsSprites[i * cardValueCount + j]));
            }
        }

        Shuffle(cards);
    }

    private void Shuffle(List<Card> deck)
    {
        for (int i = 0; i < deck.Count; i++)
        {
            int swapIndex = UnityEngine.Random.Range(0, deck.Count);
            Card temp = deck[swapIndex];
            deck[swapIndex] = deck[i];
            deck[i] = temp;
        }
    }

    public Card GetCard()
    {
        Card card = cards[UnityEngine.Random.Range(0, cards.Count)];
        cards.Remove(card);
        return card;
    }

    public Card GetCardForTutorial(Card card)
    {
        Card c = cards.Find(x => x.suit == card.suit && x.value == card.value);
        cards.Remove(c);
        return c;
    }
    
}

/*
 * One playing card: its suit, its rank and the sprite used to draw it.
 */
using UnityEngine;

[System.Serializable]
public class Card
{
    public Suit suit;
    public CardValue value;
    public Sprite sprite;

    public Card(Suit suit, CardValue value, Sprite sprite)
    {
        this.suit = suit;
        this.value = value;
        this.sprite = sprite;
    }
}

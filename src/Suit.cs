/// <summary>
/// The four suits, 0 to 3; Scenes names card sprite i after suit i / 13.
/// </summary>
public enum Suit
{
    Hearts,
    Diamonds,
    Clubs,
    Spades
}

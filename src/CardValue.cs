/// <summary>
/// Two to ace, 0 to 12: CombinationsController compares the names c2 to c5 and a, and the royal
/// check needs TEN at 8.
/// </summary>
public enum CardValue
{
    c2,
    c3,
    c4,
    c5,
    c6,
    c7,
    c8,
    c9,
    TEN,
    J,
    Q,
    K,
    a
}

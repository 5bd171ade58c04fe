/// <summary>
/// Wraps an int array in a serializable class, as PlayersController.GetAllBets returns.
/// </summary>
[System.Serializable]
public class IntArray
{
    public int[] array;
}

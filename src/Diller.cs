/*
 * Moves the dealer marker to a given position through its RectTransform.
 */
using UnityEngine;

public class Diller : MonoBehaviour
{
    public RectTransform dillerRecTransform;

    public void SetDillerPosition(Vector3 position)
    {
        dillerRecTransform.position = position;
    }
}

/*
 * One of Deck's pots: its amount, the label showing it and its chip image.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Bank
{
    public int bankMoney;
    public Text bankMoneyText;
    public GameObject chipImageGO;
}

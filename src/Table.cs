/*
 * Serializable data for one table: its name, stack, buy-in and minimum player and VIP levels, all
 * set through the constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class Table
{
    public string tableName;
    public int stack;
    public int buyIn;
    public int minLevel;
    public int minVIPLevel;
    
    public Table(string tableName, int stack, int buyIn, int minLevel, int minVIPLevel)
    {
        this.tableName = tableName;
        this.stack = stack;
        this.buyIn = buyIn;
        this.minLevel = minLevel;
        this.minVIPLevel = minVIPLevel;
    }
}

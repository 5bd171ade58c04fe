using UnityEngine;
using UnityEngine.UI;

public class RaisePanel : MonoBehaviour
{
    public FastBetPanel fastBetPanel;
    public Text raiseText;

    [HideInInspector]
    public int curRaise;

    public void SetActivePanel(bool value)
    {
        gameObject.SetActive(value);
    }

    public void SetRaiseText(int value)
    {
        raiseText.text = value.ToString();
    }

    /// <summary>
    /// The raise starts at min; the fast bets lie 25%, 50% and 75% of the way from min to max.
    /// </summary>
    public void SetRaisePanel(int min, int max)
    {
        curRaise = min;
        SetRaiseText(curRaise);

        fastBetPanel.SetValue(0, min + (max - min) / 4);
        fastBetPanel.SetValue(1, min + (max - min) / 2);
        fastBetPanel.SetValue(2, min + (max - min) * 3 / 4);
    }
}

/*
 * Freezes game time with a zero time scale and shows either the win or the lose menu.
 */
using UnityEngine;

public class LoseWinController : MonoBehaviour
{
    public GameObject WinMenuGO,
                      LoseMenuGO;

    public void ShowWinMenu()
    {
        Time.timeScale = 0;
        WinMenuGO.SetActive(true);
    }

    public void ShowLoseMenu()
    {
        Time.timeScale = 0;
        LoseMenuGO.SetActive(true);
    }
}

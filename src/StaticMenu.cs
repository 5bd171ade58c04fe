/*
 * Fills the header with the avatar, level and gold from PlayerData.instance, and runs a lucky
 * bonus countdown each frame. Update subtracts frame time, SetTimer stores and formats whole
 * seconds, and the button unlocks once that stored value reaches zero.
 */
using DG.Tweening;
using FyberPlugin;
using UnityEngine;
using UnityEngine.UI;

public class StaticMenu : MonoBehaviour
{
    public Image avatarImage;
    public Text levelText;
    public Text moneyText;

    public Button LuckyBonusButton;
    public Text LuckyBonusTimerText;
    int time;
    public float timeToUseBonus = 4 * 60;


    void Start()
    {
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        avatarImage.sprite = PlayerData.instance.avatars[PlayerData.instance.usedAvatarId].avatar;
        levelText.text = PlayerData.instance.playerLevel + " lvl";
        moneyText.text = PlayerData.instance.gold.ToString();
    }

    public void SetTimer(int time)
    {
        this.time = time;
        string min = (time / 60).ToString();
        string sec = (time % 60).ToString();
        // Pads single-digit seconds, so 125 seconds shows as 2:05.
        if(sec.Length < 2)
        {
            sec = "0" + sec;
        }

        LuckyBonusTimerText.text = min + ":" + sec;
        if(time <= 0)
        {
            LuckyBonusTimerText.text = "READY";
        }
    }

    void Update()
    {
        timeToUseBonus -= Time.deltaTime;
        // The cast truncates toward zero, so 0.9 seconds left already shows READY.
        SetTimer((int)timeToUseBonus);
        LuckyBonusButton.interactable = time <= 0;
    }
}

/*
 * Shows one element per VIP level, filled once in Awake from PlayerData.instance.vipLevelsInfos by
 * matching index. Each time the menu is enabled, it refreshes the points and highlights the
 * player's current level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VIPCenterMenu : MonoBehaviour
{
    public VIPUIElement[] elements;
    public Color SelectedColor;


    void Awake()
    {
        FillElementData();
    }

    void FillElementData()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].vipLevelNameText.text = PlayerData.instance.vipLevelsInfos[i].name;
            elements[i].vipLevelImage.sprite = PlayerData.instance.vipLevelsInfos[i].avatar;
            // A chipsBonus of 0.25 shows as "+25%".
            elements[i].chipsBonusText.text = "+" + (PlayerData.instance.vipLevelsInfos[i].chipsBonus * 100).ToString() + "%";
            elements[i].luckyBonusText.text = "+" + (PlayerData.instance.vipLevelsInfos[i].luckyBonus * 100).ToString() + "%";
        }
    }

    void OnEnable()
    {
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].checkImageGO.SetActive(false);
            elements[i].selectedImage.color = Color.white;
            // Levels below the player's level hide their points. The current and higher levels
            // show points against that level's threshold. The last element has no next threshold,
            // so it ends with a bare slash.
            if (i < PlayerData.instance.playerVIPLevel)
            {
                elements[i].VIPPointsTextGO.SetActive(false);          
            }
            else if (i < elements.Length - 1)
            {
                elements[i].VIPPointsText.text = PlayerData.instance.playerVIPLevelPoint + "/" + PlayerData.instance.vipLevelsInfos[i].pointsToNextLevel;
            }
            else
            {
                elements[i].VIPPointsText.text = PlayerData.instance.playerVIPLevelPoint + "/";
            }
        }

        // The loop above cleared every highlight first, so only this one remains; playerVIPLevel
        // must be a valid index into elements.
        elements[PlayerData.instance.playerVIPLevel].selectedImage.color = SelectedColor;
        elements[PlayerData.instance.playerVIPLevel].checkImageGO.SetActive(true);
    }
}

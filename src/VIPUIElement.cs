using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One VIP tier's row in the VIP centre; VIPCenterMenu fills it.
/// </summary>
public class VIPUIElement : MonoBehaviour
{
    public Text vipLevelNameText;
    public Image vipLevelImage;
    public Text chipsBonusText;
    public Text luckyBonusText;
    public GameObject VIPPointsTextGO;
    public Text VIPPointsText;
    public GameObject checkImageGO;
    public Image selectedImage;
}

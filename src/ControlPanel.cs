/*
 * Swaps which betting buttons the player sees: check against call, raise against all-in, and the
 * whole button container.
 */
using UnityEngine;

public class ControlPanel : MonoBehaviour
{
    public GameObject controllsContainerGO;

    public GameObject CheckButtonGO;
    public GameObject CallButtonGO;
    public GameObject AllInButtonGO;
    public GameObject RaiseButtonGO;
    public GameObject FoldButtonGO;

    public void SetActiveCallButton(bool value)
    {
        CheckButtonGO.SetActive(!value);
        CallButtonGO.SetActive(value);
    }

    /// <summary>
    /// Showing all-in also hides call; hiding all-in leaves call as it was.
    /// </summary>
    public void SetActiveAllInButton(bool value)
    {
        RaiseButtonGO.SetActive(!value);
        AllInButtonGO.SetActive(value);
        if (value)
        {
            CallButtonGO.SetActive(!value);
        }
    }

    /// <summary>
    /// Showing the controls also closes the fast bet panel, reached through the GameController
    /// singleton.
    /// </summary>
    public void SetActiveContainer(bool value)
    {
        controllsContainerGO.SetActive(value);
        if (value)
        {
            GameController.instance.playersController.raisePanel.fastBetPanel.SetActive(false);
        }
    }
}

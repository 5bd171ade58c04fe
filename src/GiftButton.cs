/*
 * Opens the shop from a seat's gift button, first storing that seat's index in the full players
 * list as the shop's target.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftButton : MonoBehaviour
{
    Player player;
    Button button;

    private void Awake()
    {
        player = GetComponentInParent<Player>();
        button = GetComponent<Button>();
        button.onClick.AddListener(() =>
        {
            GameController.instance.shopMenu.forPlayerId = GameController.instance.playersController.players.IndexOf(player);
            GameController.instance.ShowShopPanel();
        });
    }
}

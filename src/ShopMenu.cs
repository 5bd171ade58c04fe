using UnityEngine;

public class ShopMenu : MonoBehaviour
{
    // The index in PlayersController.players of the seat a gift is bought for.
    public int forPlayerId;
}

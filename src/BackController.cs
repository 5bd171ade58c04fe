/*
 * Sets the background and table images from the player's selected location and table indices, but
 * only when both the GameController and PlayerData instances exist. An index past the end of its
 * sprite array falls back to the last sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackController : MonoBehaviour {

	public Image tableImage;
	public Image backImage;

	public Sprite[] tableSprites;
	public Sprite[] backSprites;

	// Use this for initialization
	void Start () {
		if (GameController.instance && PlayerData.instance) {
			if (PlayerData.instance.selectedLocation < backSprites.Length) {
				backImage.sprite = backSprites [PlayerData.instance.selectedLocation];
			} else {
				backImage.sprite = backSprites [backSprites.Length - 1];
			}
			
			if (PlayerData.instance.selectedTable < tableSprites.Length) {
				tableImage.sprite = tableSprites [PlayerData.instance.selectedTable];
			} else {
				tableImage.sprite = tableSprites [tableSprites.Length - 1];
			}
		}
	}
}

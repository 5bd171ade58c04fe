/*
 * Opens the Android gallery from a button. When the chosen image loads, ImageLoaded shows it in
 * frame and registers it with PlayerData as a new avatar. Exit quits the application.
 */
using UnityEngine;
using LukeWaffel.AndroidGallery;
using UnityEngine.UI;

public class DemoScript : MonoBehaviour
{
	[Header("Refrences")]
	public Image frame;


	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OpenGalleryButton ()
	{
		AndroidGallery.Instance.OpenGallery(ImageLoaded);
	}

	public void ImageLoaded()
	{
		Debug.Log("The image has succesfully loaded!");
		frame.sprite = AndroidGallery.Instance.GetSprite();
		PlayerData.instance.AddNewAvatar (frame.sprite);
	}

	public void Exit()
	{
		Application.Quit();
	}
}

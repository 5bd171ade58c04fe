using UnityEngine;
using UnityEngine.UI;

public class FastBetPanel : MonoBehaviour 
{
	/// <summary>
	/// Holds at least three labels: SetValue writes them, and SetBet25, SetBet50 and SetBet75 read
	/// indices 0, 1 and 2.
	/// </summary>
	public Text[] betTexts;

	public void SetActive(bool value)
	{
		gameObject.SetActive(value);
	}

	public void SetValue(int id, int value)
	{
		// The id must be a valid index into betTexts; the number is stored only as display text.
		betTexts[id].text = value.ToString();
	}

	public void SetBet25()
	{
		// The raise amount is read back from the label, so int.Parse throws if SetValue has not
		// put an integer there.
		GameController.instance.playersController.raisePanel.curRaise = int.Parse(betTexts[0].text);
		// Passes the new curRaise to the raise panel's display.
		GameController.instance.playersController.raisePanel.SetRaiseText(GameController.instance.playersController.raisePanel.curRaise);
	}

	public void SetBet50()
	{
		GameController.instance.playersController.raisePanel.curRaise = int.Parse(betTexts[1].text);
		GameController.instance.playersController.raisePanel.SetRaiseText(GameController.instance.playersController.raisePanel.curRaise);
	}

	public void SetBet75()
	{
		GameController.instance.playersController.raisePanel.curRaise = int.Parse(betTexts[2].text);
		GameController.instance.playersController.raisePanel.SetRaiseText(GameController.instance.playersController.raisePanel.curRaise);
	}
}

/*
 * Shows the combo badge. Activate and Deactivate play its in and out animations and track whether
 * it is showing. SetCombo writes the multiplier and step to the label and slider, and throbs above
 * x2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboController : MonoBehaviour {

	[SerializeField]
	private Text text;
	[SerializeField]
	private Slider slider;

	// Use this for initialization
	void Start () {
	
	}

	public void Activate () {
		GetComponent<Animation>().Play("message_in");

		active = true;
	}

	public bool IsActive {
		get
		{
			return active;
		}
	}

	public void SetCombo(int combo, int step)
	{
		text.text = "Combo x" + combo;
		slider.value = step;

		if(combo > 2)
		{
			GetComponent<Animation>().Play("throb");
		}
	}

	public void Deactivate() {
		GetComponent<Animation>().Play("message_out");

		active = false;
	}

	private bool active;
}

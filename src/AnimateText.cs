using UnityEngine;

public class AnimateText : MonoBehaviour {

	public string prefix = "Loading ";
	public float delay = 0.5f;
	UILabel label;
	int dir = 1;
	int ctr = 0;


	// Runs on every enable, so the repeat that OnDisable cancels starts again.
	void OnEnable () {
		label = GetComponent<UILabel>();
		InvokeRepeating("UpdateText", 0.0f, delay);
	}

	/// <summary>
	/// The dot count bounces between 1 and 4: 1,2,3,4,3,2,1,2 and so on.
	/// </summary>
	void UpdateText()
	{
		string newText = prefix;

		ctr += dir;
		// On overshoot the direction flips and the step is undone and redone the other way, so 4
		// is followed by 3 rather than 5.
		if(ctr > 4 || ctr < 1)
		{
			dir = -dir;
			ctr += 2 * dir;
		}

		for(int i = 0; i < ctr; i ++)
		{
			newText += ".";
		}

		label.text = newText;
	}

	/// <summary>
	/// Stops the repeat so a disabled label is not updated.
	/// </summary>
	void OnDisable()
	{
		CancelInvoke("UpdateText");
	}
}

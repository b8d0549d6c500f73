/*
 * Shows a score popup with the given text, colour, animation speed and scale on its parent, then
 * destroys that parent in OnAnimationDone.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDPoints : MonoBehaviour {
	
	Text m_score;

	void Awake() 
	{
		m_score = transform.Find("Text").GetComponent<Text>();
	}

	public void SetPoints(string score, Color c, float speed, float scale)
	{
		if (m_score)
		{
			m_score.text = score;
			m_score.color = c;

			GetComponent<Animator>().speed = speed;

			transform.parent.localScale = new Vector3(scale,scale,scale);
		}
	}

	public void OnAnimationDone()
	{
		Destroy(transform.parent.gameObject);
	}
}

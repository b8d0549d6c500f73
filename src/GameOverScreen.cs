/*
 * Fills in the final score and distance and lets the player quit to the main menu or replay. Both
 * buttons unpause and clean up the level before loading the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour {

	Text m_score;
	Text m_distance;

	void Awake()
	{
		m_score = transform.Find("ScoreValue").GetComponent<Text>();
		m_distance = transform.Find("DistanceValue").GetComponent<Text>();
	}

	public void SetGameOver(float score, float distance)
	{
		m_score.text = score.ToString();
		// "0.##" keeps up to two decimals, so 12.345 shows as 12.35 and 7 shows as 7.
		m_distance.text = distance.ToString("0.##");
	}

	public void OnQuitPressed()
	{
		//clean up level
		Globals.Pause(false);
		GameManager.Instance.LevelCleanup();

		//Scene change
		LevelLoader.Instance.LoadLevel("MainMenu");
		SoundManager.Instance.Play("Audio/UI/ButtonClick");
		gameObject.SetActive(false);
	}

	public void OnReplayPressed()
	{
		//clean up level
		Globals.Pause(false);
		GameManager.Instance.LevelCleanup();

		//Scene change
		LevelLoader.Instance.LoadLevel("Gameplay");
		SoundManager.Instance.Play("Audio/UI/ButtonClick");
		gameObject.SetActive(false);
	}


}

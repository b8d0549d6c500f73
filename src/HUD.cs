/*
 * Singleton front for the HUDPrefab that Init finds in the scene; it forwards score, health,
 * power, distance, messages, mud and game-over display. Every method returns silently while no
 * HUDPrefab has been found, so gameplay code can call it before the HUD exists.
 */
using UnityEngine;

public class HUD : NUSingletonMonoBehaviour <HUD>
{
	HUDPrefab m_hudPrefab = null;
	
	public void Init()
	{
		m_hudPrefab = FindObjectOfType<HUDPrefab>();
	}    
	
	public void SetScore(int value, Vector3 pos)
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.SetScore(value, pos);
	}
	
	public void SetMaxHealth(int max)
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.SetMaxHealth(max);
	}
	
	public void SetPowerGradient(int grad)
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.SetPowerGradient(grad);
	}
	
	public void SetHealth(int value)
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.SetHealth(value);
	}

	public void AddPower(int power)
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.AddPower(power);

		// The coin sound's pitch is 0.9 plus a tenth of the meter percentage value, so 0.5 gives
		// 0.95.
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxCoin", 0.9f + 0.1f * m_hudPrefab.GetPowerMeterPercentage());
	}

	public void ClearPower()
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.ClearPower();
	}
	public void SetDistance(float distance)
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.SetDistance(distance);
	}

	public void ShowMessage(string msg, Vector3 pos, Color c)
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.ShowMessage(msg, pos, c);
	}

	/// <summary>
	/// GameManager passes its integer score and distance in metres here.
	/// </summary>
	public void SetGameOver(float score, float distance, bool newRecord)
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.SetGameOver(score, distance, newRecord);
	}

	public void HudOpen()
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.HudOpen();
	}

	public void ShowMud(Color color)
	{
		if (!m_hudPrefab)
		{
			return;
		}
		m_hudPrefab.ShowMud(color);
	}
}

using UnityEngine;

/// <summary>
/// Power meter on the HUD. Power fills it; a full meter starts bonus mode and drains over
/// DRAIN_TIME seconds, and bonus mode ends when it is empty. The child "Fill" is scaled on x to
/// show the fill.
/// </summary>
public class PowerMeter : MonoBehaviour
{
	const float DRAIN_TIME = 5.0f;

	Transform m_fill;
	float m_fFill = 0.0f;
	/// <summary>
	/// Fill added by one power point, 0 to 1.
	/// </summary>
	float m_fGradient = 0.1f;
	bool m_bBonus = false;

	void Awake()
	{
		m_fill = transform.Find("Fill");
		ShowFill();
	}

	void Update()
	{
		if (!m_bBonus)
		{
			return;
		}
		m_fFill -= Time.deltaTime / DRAIN_TIME;
		if (m_fFill <= 0.0f)
		{
			m_fFill = 0.0f;
			EndBonus();
		}
		ShowFill();
	}

	/// <summary>
	/// One power point fills grad percent of the meter.
	/// </summary>
	public void SetGradient(int grad)
	{
		m_fGradient = grad / 100.0f;
	}

	/// <summary>
	/// Ignored while bonus mode drains the meter.
	/// </summary>
	public void AddPower(int power)
	{
		if (m_bBonus)
		{
			return;
		}
		m_fFill = Mathf.Clamp01(m_fFill + power * m_fGradient);
		ShowFill();

		if (m_fFill >= 1.0f)
		{
			m_bBonus = true;
			NUSingletonMonoBehaviour<GameManager>.Instance.SetBonusMode(true);
		}
	}

	/// <summary>
	/// Empties the meter, ending bonus mode if it is on.
	/// </summary>
	public void ClearPower()
	{
		m_fFill = 0.0f;
		ShowFill();
		if (m_bBonus)
		{
			EndBonus();
		}
	}

	public float GetFillPercentage()
	{
		return m_fFill;
	}

	void EndBonus()
	{
		m_bBonus = false;
		NUSingletonMonoBehaviour<GameManager>.Instance.SetBonusMode(false);
	}

	void ShowFill()
	{
		if (m_fill == null)
		{
			return;
		}
		Vector3 scale = m_fill.localScale;
		m_fill.localScale = new Vector3(m_fFill, scale.y, scale.z);
	}
}

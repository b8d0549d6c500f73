using UnityEngine;

/// <summary>
/// Player health. The prefab sets maxHealth and powerGradient (power meter percent per power point);
/// health starts at maxHealth and both are shown on the HUD. Reaching zero ends the run once.
/// </summary>
public class PlayerCharacter : MonoBehaviour
{
	public int maxHealth = 3;
	public int health = 3;
	public int powerGradient = 10;

	bool m_bDead = false;

	void Start()
	{
		health = maxHealth;
		NUSingletonMonoBehaviour<HUD>.Instance.SetMaxHealth(maxHealth);
		NUSingletonMonoBehaviour<HUD>.Instance.SetPowerGradient(powerGradient);
		NUSingletonMonoBehaviour<HUD>.Instance.SetHealth(health);
	}

	public void DoDamage(int damage)
	{
		if (m_bDead)
		{
			return;
		}
		health = Mathf.Max(0, health - damage);
		NUSingletonMonoBehaviour<HUD>.Instance.SetHealth(health);

		if (health <= 0)
		{
			m_bDead = true;
			NUSingletonMonoBehaviour<GameManager>.Instance.GameOver();
		}
	}

	public void AddHealth(int amount)
	{
		if (m_bDead)
		{
			return;
		}
		health = Mathf.Min(maxHealth, health + amount);
		NUSingletonMonoBehaviour<HUD>.Instance.SetHealth(health);
	}

	public bool NeedHealth()
	{
		return health < maxHealth;
	}
}

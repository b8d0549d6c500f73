using UnityEngine;

/// <summary>
/// Obstacle or pickup. The first driver to enter it while active hands its points, power, damage
/// and health, where above zero, to GameManager; it then counts no more.
/// </summary>
public class Obstacle : PlaceableObject
{
	/// <summary>
	/// Cleared while the Craner carries it and once it has been hit.
	/// </summary>
	public bool m_bActive = true;
	public int points = 0;
	public int power = 0;
	public int damage = 0;
	public int health = 0;

	void OnTriggerEnter(Collider coll)
	{
		if (!m_bActive)
		{
			return;
		}
		IDriver driver = coll.gameObject.GetComponent<IDriver>();
		if (driver == null)
		{
			return;
		}
		m_bActive = false;

		GameManager game = NUSingletonMonoBehaviour<GameManager>.Instance;
		Camera cam = Camera.main;
		Vector3 screenPos = (cam != null) ? cam.WorldToScreenPoint(transform.position) : Vector3.zero;

		if (points > 0)
		{
			game.AddScore(points, screenPos);
		}
		if (power > 0)
		{
			game.AddPower(power);
		}
		if (damage > 0)
		{
			game.DamagePlayer(damage);
		}
		if (health > 0)
		{
			game.AddHealth(health);
		}
	}
}

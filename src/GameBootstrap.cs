/*
 * When the scene wakes, starts a new run through the GameManager singleton.
 */
using UnityEngine;

public class GameBootstrap : MonoBehaviour
{
	void Awake()
	{
		NUSingletonMonoBehaviour<GameManager>.Instance.GameStart();
	}
}

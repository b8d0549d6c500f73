using UnityEngine;

/// <summary>
/// Reads stored purchases from PlayerPrefs. A product counts as purchased when its key holds a
/// non-zero int.
/// </summary>
public class ProductManager : NUSingletonMonoBehaviour<ProductManager>
{
	public enum eProducts
	{
		FULL,
		CHARACTERS,
		LEVELS,
	}

	const string KEY_PREFIX = "Purchased_";

	public bool IsPurchased(eProducts product)
	{
		return PlayerPrefs.GetInt(KEY_PREFIX + product.ToString()) != 0;
	}

	public void ResetPurchases()
	{
		foreach (eProducts product in System.Enum.GetValues(typeof(eProducts)))
		{
			PlayerPrefs.SetInt(KEY_PREFIX + product.ToString(), 0);
		}
	}
}

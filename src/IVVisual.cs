using UnityEngine;

/// <summary>
/// Vehicle visual referenced by IDriver.vehicleVisual; nothing calls into it.
/// </summary>
public class IVVisual : MonoBehaviour
{
}

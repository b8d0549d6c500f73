/*
 * Links a vehicle's steering, drive train and visual parts, counts horizontal distance travelled,
 * and switches its physics on or off and its slip-zone flag.
 */
using UnityEngine;

public class IDriver : MonoBehaviour
{
    protected bool m_bStarted;
    protected Transform m_geo;
    public ISteering steering;
    public IDriveTrain driveTrain;
    public IVVisual vehicleVisual;

    // Use this for initialization
    public void Awake()
    {
        // Find returns null when no direct child is named geo.
        m_geo = gameObject.transform.Find("geo");
    }

    public void SetVehicleEnabled( bool flag )
    {
        // Disabling also stops FixedUpdate, so distance stops accumulating while frozen.
        enabled = flag;

        if ( flag )
        {
            gameObject.rigidbody.constraints = RigidbodyConstraints.None;
        }
        else
        {
            gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }
    }

    public void EnterSlipZone()
    {
        NUSingletonMonoBehaviour< SoundManager >.Instance.Play( "Audio/Vehicle/sfxTireSqueal" );
        m_bInSlipZone = true;
    }
    public void ExitSlipZone()
    {
        m_bInSlipZone = false;
    }

    protected float m_dir = 0;

    public float GetDistanceTravelled()
    {
        // Example: 250 units of counted travel reports as 25.
        return m_distance/10f;
    }
    protected float rotAngle;

    protected void FixedUpdate()
    {
        Vector3 actual = GetComponent<Rigidbody>().velocity;
        actual = new Vector3(actual.x,0,actual.z);
        // Only horizontal speed above 10 counts; slower movement adds nothing.
        if (actual.magnitude > 10f)
        {
            m_distance += actual.magnitude*Time.deltaTime;
        }
    }

    protected float m_distance;

    public bool m_bInSlipZone;
}

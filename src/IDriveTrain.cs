/*
 * Drives a rigidbody vehicle through its wheel colliders and keeps it upright and pointed along
 * the track each physics step. Drive sets motor torque from a speed curve and raises m_bDriving,
 * which lets the next FixedUpdate skip auto-steering; FixedUpdate clears the flag, so Drive must
 * be called every step to keep control. FixedUpdate also samples shock distances by raycast, damps
 * speed above the cap or when rolling backward, and snaps the vehicle to face the track after it
 * has faced the wrong way for over a second.
 */
using UnityEngine;



public class IDriveTrain : MonoBehaviour
{

    public WheelCollider[] frontWheelColliders;
    public WheelCollider[] rearWheelColliders;

    public float maxMotorTorque = 35f;
    public float maxBrakingTorque = 1f;
    public float maxSpeed = 500f;
    public float bonusSpeedAllowance = 100f;
    private float bonusSpeed;
    public float autoDriveness = 3.0f;

    public AnimationCurve torqueCurve;
    public AnimationCurve brakingCurve;

    private bool m_bDriving;

    void Start()
    {
        gameObject.rigidbody.centerOfMass = new Vector3(0, -1f, 0);
        gameObject.rigidbody.angularDrag = 4.0f;

    }

    private float m_rearShockDistance=1;
    private float m_frontShockDistance=1;

    private float m_backwardsTime = 0f;

    public void Drive(bool rwd, bool fwd)
    {
        // Bonus is rebuilt from zero on each call, so m_fBoost only raises the cap while it stays
        // nonzero.
        if(!NUSingletonMonoBehaviour<   GameManager >.Instance.GetBonusMode())
        {
            bonusSpeed = 0;
        }
        else
        {
            bonusSpeed = bonusSpeedAllowance;
        }

        bonusSpeed += m_fBoost;

        m_bDriving = true;
        float speed = rigidbody.velocity.magnitude;
        // With maxSpeed 500, bonus mode on (100) and no boost, the cap is 600; at speed 300 this
        // is 0.5, giving torqueCurve(0.5) * 35 torque.
        float speedNormalized = speed / (maxSpeed+bonusSpeed);

        float motorTorque = 0;
        // At or above the cap the torque stays zero, which also clears any torque the wheels got
        // on earlier calls.
        if (speedNormalized < 1)
        {
            motorTorque = torqueCurve.Evaluate(speedNormalized) * maxMotorTorque;
        }

        // Only the selected axles are written; an unselected axle keeps its last motorTorque.
        ApplyTorqueToWheels(motorTorque,rwd,fwd);

        // Sets brake torque 30 on every wheel, replacing whatever Brake last set.
        ApplyBrakeToWheels(30, 0); //float strongly back unless we're commanding otherwise


    }

    public void FixedUpdate()
    {
        RaycastHit hit;

        // Only the first wheel of each array is sampled; an empty array leaves the previous
        // distance, which starts at 1.
        foreach (WheelCollider col in rearWheelColliders)
        {
            Physics.Raycast(col.transform.position, col.transform.up * -1f, out hit);
            m_rearShockDistance = (col.transform.position - hit.point).magnitude ;

            break;
        }

        foreach (WheelCollider col in frontWheelColliders)
        {
            Physics.Raycast(col.transform.position, col.transform.up* -1f,out hit);
            m_frontShockDistance = (col.transform.position - hit.point).magnitude ;
            break;
        }


        //try and keep the truck vertical
        Vector3 trackDir = NUSingletonMonoBehaviour<TrackManager>.Instance.GetRotationForPos(this.transform.position);

        // A zero vector means the track gave no direction, so the vehicle's own forward stands in
        // and the facing checks below treat it as aligned.
        if (trackDir == new Vector3(0,0,0))
            trackDir = this.transform.forward;

        float rotAngle = Vector3.Angle(this.transform.up, Vector3.up);
        float fwdAngle = Vector3.Angle(this.transform.forward, Vector3.up);
        float rightAngle = Vector3.Angle(this.transform.right, Vector3.up);

        // After subtracting 90, both angles are zero when level; a nose lifted 20 degrees gives
        // fwdAngle -20, and the sign picks the correcting direction.
        fwdAngle -= 90;
        rightAngle -= 90;

        // Uprighting torque only kicks in past 10 degrees of tilt, leaving small wobbles alone.
        if (rotAngle > 10f)
        {
            GetComponent<Rigidbody>().AddTorque(this.transform.forward * rightAngle * 5f );
            GetComponent<Rigidbody>().AddTorque(this.transform.right *-fwdAngle *  5f );
        }

        //if we're not driving, try and point back towards the track dir
        if (!m_bDriving)
        {
            //first construct a forward vector that is more or less at right angles to up
            Vector3 forward = this.transform.forward;
            // Flattened so the heading angle ignores pitch.
            forward.y = 0;

            Vector3 dirToConnector = NUSingletonMonoBehaviour<TrackManager>.Instance.GetConnectorPos() - this.transform.position;

            float dirToConnectorMagnitude = dirToConnector.magnitude;
            dirToConnector.Normalize();

            Vector3 desiredFacing = trackDir;

            // When facing the connector, the target blends track direction with the direction to
            // the connector, weighted by track completion.
            if (Vector3.Dot(this.transform.forward, dirToConnector) > 0)
                desiredFacing = ((trackDir + dirToConnector*NUSingletonMonoBehaviour< TrackManager >.Instance.PercentageTrackComplete(this.transform.position)) * 0.5f);

            float toDesiredHeading = Vector3.Angle(forward,desiredFacing);

            Vector3 cross = Vector3.Cross(forward, desiredFacing);
            // Vector3.Angle is unsigned; a negative cross y means the target lies to the left, so
            // the yaw torque is flipped.
            if (cross.y < 0)
                toDesiredHeading = -toDesiredHeading;

            GetComponent<Rigidbody>().AddTorque(Vector3.up * toDesiredHeading * autoDriveness);

        }

        m_bDriving = false;

        if (!NUSingletonMonoBehaviour<   GameManager >.Instance.GetBonusMode())
        {
            bonusSpeed = 0;
        }
        else
        {
            bonusSpeed = bonusSpeedAllowance;
        }

        bonusSpeed += m_fBoost;

        float speed = rigidbody.velocity.magnitude;
        float speedNormalized = speed / (maxSpeed+bonusSpeed);

        //force a knot limit
        if (speedNormalized >= 1)
        {
            // Example: speed 660 against a 600 cap gives 1.1, so a force of -velocity * 2.75 is
            // applied.
            gameObject.rigidbody.AddForce( -gameObject.rigidbody.velocity*speedNormalized*2.5f);
        }

        Vector3 dir = gameObject.rigidbody.velocity;
        // At rest the normalized velocity is zero, so driveDir is zero and no reverse damping
        // applies.
        dir.Normalize();

        float driveDir = Vector3.Dot(this.transform.forward,dir);
        float dotDir = Vector3.Dot(this.transform.forward, trackDir);

        if (dotDir < 0 && trackDir != new Vector3(0,0,0) )
        {
            // In FixedUpdate, Time.deltaTime is the fixed step, so this counts seconds spent
            // facing against the track.
            m_backwardsTime += Time.deltaTime;
        }
        else m_backwardsTime = 0;

        if (m_backwardsTime>1f)
        {
            //untangle
            NUSingletonMonoBehaviour< SoundManager >.Instance.Play( "Audio/Obstacles/sfxPop" , Random.Range(0.9f,1.1f) );
            // After the snap the vehicle faces trackDir, so the next step resets the timer.
            this.transform.LookAt( this.transform.position + trackDir*10f);
        }

        if (driveDir < 0)
        {
            // Moving opposite to the facing is damped at twice the over-cap rate.
            gameObject.rigidbody.AddForce( -gameObject.rigidbody.velocity*speedNormalized*5f);
        }

    }

    public float GetRearShockDistance()
    {
        // Capped at 1.5 however far the ray reached.
        return Mathf.Min( m_rearShockDistance , 1.5f );
    }

    public float GetFrontShockDistance()
    {
        return Mathf.Min( m_frontShockDistance , 1.5f );
    }

    public bool IsGrounded()
    {
        // True if any wheel on either axle touches ground; false when both arrays are empty.
        bool retVal = false;

        foreach (WheelCollider c in frontWheelColliders)
        {
            if (c.isGrounded)
                retVal = true;
        }

        foreach (WheelCollider c in rearWheelColliders)
        {
            if (c.isGrounded)
                retVal = true;
        }

        return retVal;
    }

    public void Brake()
    {
        float speed = rigidbody.velocity.magnitude;
        // Uses maxSpeed alone, without bonus; at speed 250 this is 0.5, so the curve is read at
        // 0.5, and a stopped vehicle reads it at 1.
        float speedNormalized = speed / (maxSpeed);
        float braking = brakingCurve.Evaluate(1f - speedNormalized) * maxBrakingTorque;
        ApplyBrakeToWheels(braking, 0.9f);
    }


    //just apply brake to all wheels
    void ApplyBrakeToWheels(float torque, float rearWheelBias)
    {
        foreach (WheelCollider c in frontWheelColliders)
        {
            c.brakeTorque = torque;
        }
        foreach (WheelCollider c in rearWheelColliders)
        {
            c.brakeTorque = torque;
        }
    }

    public void ApplyTorqueToWheels(float torque, bool rwd, bool fwd)
    {
        if (fwd)
        {
            foreach (WheelCollider c in frontWheelColliders)
            {
                c.motorTorque = torque;
            }
        }
        if (rwd)
        {
            foreach (WheelCollider c in rearWheelColliders)
            {
                c.motorTorque = torque;
            }
        }
    }

    //boost speed
    private float BoostDecay = 3f;
    /// <summary>
    /// Added to the speed cap in both Drive and FixedUpdate.
    /// </summary>
    public float m_fBoost = 0;
}

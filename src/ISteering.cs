using UnityEngine;

public class ISteering : MonoBehaviour
{
    public float responsiveness = 0.035f;

    public void RotateVehicleBy(Quaternion toQuaternion)
    {
        // Blends only a fixed fraction per call, so the turn rate depends on how often this is
        // called.
        transform.rotation = Quaternion.Slerp(transform.rotation, toQuaternion, responsiveness);
    }

    public void RotateVehicleToward(Vector3 point)
    {
        //calculate where the point should have been if the vehicle was oriented towards it

        Vector3 toPoint = point - transform.position;
        // Flattening keeps the turn to yaw only. A point straight above or below gives a zero
        // vector here.
        toPoint = new Vector3(toPoint.x, 0, toPoint.z); //project onto zero y

        Quaternion toQuaternion = Quaternion.LookRotation(toPoint, Vector3.up);

        transform.rotation = Quaternion.Slerp(transform.rotation, toQuaternion, responsiveness);
    }
}

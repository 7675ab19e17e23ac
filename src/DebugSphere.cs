using UnityEngine;
using Windows.Kinect;
/// <summary>
/// Used to create a debug sphere for coordinate testing
/// </summary>
public class DebugSphere : BaseOrganScript
{
    public float X_Offset = 0; //X offset
    public float Y_Offset = 10f; //Y offset
    public float Z_Offset = 0; //Z offset

    public DebugSphere() //Constructor
    {
        organName = "Full Organ"; //Names the organ
        X_Scale = 50; //stretches the X axis by a factor of 50
        Y_Scale = 1; //does not stretch the Y axis
        Z_Scale = 1; //does not stretch the Z axis
        filepath = "Sphere";  //creates a sphere
    }

    protected override Vector3 OrganPos(Body body)
    {
        // Uses the same SpineMid anchor as FullOrgan and sits 10 units higher by default, for
        // checking the mapping.
        return CoorUtils.DepthToColor(body.Joints[JointType.SpineMid].Position, this.transform, _BodyManager) + new Vector3(X_Offset, Y_Offset, Z_Offset);
    }
}

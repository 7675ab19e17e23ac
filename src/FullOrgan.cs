using UnityEngine;
using Windows.Kinect;
/// <summary>
/// Used to create the full organ model
/// </summary>
public class FullOrgan : BaseOrganScript
{
    public float X_Offset = 0; //X offset
    public float Y_Offset = 0.3f; //Y offset
    public float Z_Offset = -150; //Z offset

    public FullOrgan()
    {
        organName = "Full Organ"; //names the model
        // A negative X scale mirrors the model horizontally as well as stretching it 37 times.
        X_Scale = -37; //sets scales acconding to their body ratios
        Y_Scale = 1;
        Z_Scale = 1;
        flipX = 180; //sets body rotation corresponding to a human
        flipZ = -90; //sets body rotation corresponding to a human
    }

    protected override Vector3 OrganPos(Body body) //Calculates Offsets, the offsets are applied cumulatively; i.e., if you want the organs to move left and right, you would increase X_Offsets values
    {
        // The model is anchored on SpineMid as mapped into the colour view, then shifted by the
        // offsets.
        return CoorUtils.DepthToColor(body.Joints[JointType.SpineMid].Position, this.transform, _BodyManager) + new Vector3(X_Offset, Y_Offset, Z_Offset); //vector for the adjusted y and z offsets
    }
}

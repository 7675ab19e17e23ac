/*
 * Creates one text-block object per tracked body under this object. Each frame it scales that
 * block inversely with body distance and hands placement to its OrganInfoScript.
 */
using UnityEngine;
using Windows.Kinect;
/// <summary>
/// Displays organ information when used alongside OrganInfoScript
/// </summary>
public class OrganInfo : BodySourceView
{
    public GameObject TextBlockPrefab;
    public float Scale;

    protected override GameObject CreateBodyObject(ulong id)
    {
        var obj = Instantiate(TextBlockPrefab);
        obj.transform.parent = this.transform;
        return obj;
    }

    protected override void RefreshBodyObject(Body body, GameObject bodyObject)
    {
        // Dividing by spine depth shrinks the text as the user steps back. At depth 0 the scale is
        // infinite and ValidPos skips it.
        float scaleVal = Scale / body.Joints[JointType.SpineMid].Position.Z;
        Vector3 scale = new Vector3(scaleVal, scaleVal, 1);
        if (CoorUtils.ValidPos(scale))
        {
            bodyObject.transform.localScale = scale;
        }
        bodyObject.GetComponent<OrganInfoScript>().MoveText(body, this._BodyManager);
    }
}

/*
 * Draws a debug skeleton per body. Each Kinect joint gets a sphere with a LineRenderer drawn to
 * the joint given in _BoneMap, colored by tracking state. CreateBodyObject builds the per-body
 * group once. RefreshBodyObject then moves every sphere each frame by mapping joints through
 * CoorUtils against this object's parent scale.
 */
using System.Collections.Generic;
using UnityEngine;
using Windows.Kinect;

/// <summary>
/// Used to debug skeleton
/// </summary>
public class SkeletonDebug: BodySourceView
{
    public Material BoneMaterial;

    /// <summary>
    /// Maps each joint to its neighbour toward the spine, and the spine chain ends at Head. Head is
    /// the only joint without an entry, so it draws no line.
    /// </summary>
    private Dictionary<JointType, JointType> _BoneMap = new Dictionary<JointType, JointType>()
    {
        { JointType.FootLeft, JointType.AnkleLeft },
        { JointType.AnkleLeft, JointType.KneeLeft },
        { JointType.KneeLeft, JointType.HipLeft },
        { JointType.HipLeft, JointType.SpineBase },
        
        { JointType.FootRight, JointType.AnkleRight },
        { JointType.AnkleRight, JointType.KneeRight },
        { JointType.KneeRight, JointType.HipRight },
        { JointType.HipRight, JointType.SpineBase },
        
        { JointType.HandTipLeft, JointType.HandLeft },
        { JointType.ThumbLeft, JointType.HandLeft },
        { JointType.HandLeft, JointType.WristLeft },
        { JointType.WristLeft, JointType.ElbowLeft },
        { JointType.ElbowLeft, JointType.ShoulderLeft },
        { JointType.ShoulderLeft, JointType.SpineShoulder },
        
        { JointType.HandTipRight, JointType.HandRight },
        { JointType.ThumbRight, JointType.HandRight },
        { JointType.HandRight, JointType.WristRight },
        { JointType.WristRight, JointType.ElbowRight },
        { JointType.ElbowRight, JointType.ShoulderRight },
        { JointType.ShoulderRight, JointType.SpineShoulder },
        
        { JointType.SpineBase, JointType.SpineMid },
        { JointType.SpineMid, JointType.SpineShoulder },
        { JointType.SpineShoulder, JointType.Neck },
        { JointType.Neck, JointType.Head },
    };

    protected override GameObject CreateBodyObject(ulong id)
    {
        // The group follows the same "Body:<id>" naming pattern as the cursor groups.
        GameObject body = new GameObject("Body:" + id);
        
        // SpineBase to ThumbRight spans the whole JointType range, so every joint gets a sphere.
        for (JointType jt = JointType.SpineBase; jt <= JointType.ThumbRight; jt++)
        {
            GameObject jointObj = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            
            LineRenderer lr = jointObj.AddComponent<LineRenderer>();
            lr.SetVertexCount(2);
            lr.material = BoneMaterial;
            lr.SetWidth(1.0f, 1.0f);
            
            // Spheres are 5 units across, and lines are 1 unit wide at both ends.
            jointObj.transform.localScale = new Vector3(5, 5, 5);
            jointObj.name = jt.ToString();
            jointObj.transform.parent = body.transform;
        }
        
        return body;
    }

    protected override void RefreshBodyObject(Body body, GameObject bodyObject)
    {
        for (JointType jt = JointType.SpineBase; jt <= JointType.ThumbRight; jt += 1)
        {
            Windows.Kinect.Joint sourceJoint = body.Joints[jt];
            Windows.Kinect.Joint? targetJoint = null;
            
            if (_BoneMap.ContainsKey(jt))
            {
                targetJoint = body.Joints[_BoneMap[jt]];
            }
            
            // Found by name, which relies on CreateBodyObject naming each child after its
            // JointType.
            Transform jointObj = bodyObject.transform.FindChild(jt.ToString());
            jointObj.position = CoorUtils.DepthToColor(sourceJoint, this.transform, _BodyManager);
            
            LineRenderer lr = jointObj.GetComponent<LineRenderer>();
            // Only Head lacks a target, so its line is turned off.
            if (targetJoint.HasValue)
            {
                lr.SetPosition(0, jointObj.position);
                lr.SetPosition(1, CoorUtils.DepthToColor(targetJoint.Value, this.transform, _BodyManager));
                // The line's color fades from the source joint's state to the target joint's
                // state.
                lr.SetColors(GetColorForState(sourceJoint.TrackingState), GetColorForState(targetJoint.Value.TrackingState));
            }
            else
            {
                lr.enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Tracked is green, Inferred is red, and any other state is black.
    /// </summary>
    private static Color GetColorForState(TrackingState state)
    {
        switch (state)
        {
        case TrackingState.Tracked:
            return Color.green;

        case TrackingState.Inferred:
            return Color.red;

        default:
            return Color.black;
        }
    }
}

/*
 * Drives one right-hand cursor sphere per tracked body and holds each body's shared hand state.
 * Other scripts read that state through GetDataTuple or GetFromRCursorsGO. Each frame, Update
 * drops state for bodies no longer tracked, creates a sphere and state for new ones, and refreshes
 * each tracked body. A refresh smooths or batch-averages the cursor toward the mapped right hand,
 * scales it by distance, and sets the grab flag when the left hand is raised above the head.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Windows.Kinect;
/// <summary>
/// Accepts input from kinect for the cursor
/// </summary>
public class RHCursor : BodySourceView //Responsible to move cursor
{
    /// <summary>
    /// Number of low-confidence samples averaged before the cursor jumps.
    /// </summary>
    private const int MAXCOUNT = 5;

    public GameObject SphereCursor;
    /// <summary>
    /// Keyed by tracking id. An entry is created together with its sphere and removed when the body
    /// leaves tracking.
    /// </summary>
    private Dictionary<ulong, DataTuple> HandData = new Dictionary<ulong, DataTuple>();
    /// <summary>
    /// Fixed depth for the cursor on the view plane.
    /// </summary>
    public float zPos = 149;


    /// <summary>
    /// Runs its own per-body loop, which calls the one-argument RefreshBodyObject below.
    /// </summary>
    protected override void Update()
    {

        if (this.BodySourceManager == null)
        {
            return;
        }

        _BodyManager = this.BodySourceManager.GetComponent<BodySourceManager>();
        if (_BodyManager == null)
        {
            return;
        }

        Body[] data = _BodyManager.GetData();
        if (data == null)
        {
            return;
        }

        List<ulong> trackedIds = new List<ulong>();
        foreach (var body in data)
        {
            if (body == null)
                continue;

            if (body.IsTracked)
                trackedIds.Add(body.TrackingId);
        }

        // Keys are copied so that removing entries inside the loop does not break enumeration.
        List<ulong> knownIds = new List<ulong>(_Bodies.Keys);

        // First delete untracked bodies
        foreach (ulong trackingId in knownIds)
        {
            if (!trackedIds.Contains(trackingId))
            {
                Destroy(_Bodies[trackingId]);
                _Bodies.Remove(trackingId);
                HandData[trackingId] = null;
                HandData.Remove(trackingId);
            }
        }

        foreach (var body in data)
        {
            if (body == null)
            {
                continue;
            }

            if (body.IsTracked)
            {
                // Keyed on HandData, so each id gets a sphere once for as long as it stays
                // tracked.
                if (!HandData.ContainsKey(body.TrackingId))
                {
                    HandData[body.TrackingId] = new DataTuple();
                    CreateSphere(body.TrackingId);
                }
                RefreshBodyObject(body);
            }
        }



    }


    private void CreateSphere(ulong id)
    {
        GameObject sphere = Instantiate(SphereCursor);
        HandData[id].CursorObject = sphere;
        _Bodies[id] = sphere;
        ModifySphere(sphere);

        // Parents the sphere under the group named "Body:<id>", so its root name carries the id
        // that HightlightOrgan parses. It falls back to InactiveGOArr and then to a new tagged
        // group.
        GameObject[] bodyGroups = GameObject.FindGameObjectsWithTag("Body");

        foreach (GameObject bodyGroup in bodyGroups)
        {
            if (bodyGroup.name.Equals("Body:" + id))
            {
                sphere.transform.parent = bodyGroup.transform;
                break;
            }
        }
        
        if(sphere.transform.parent == null)
        {
            if(InactiveGOArr.InactiveObject.ContainsKey(id))
            {
                sphere.transform.parent = InactiveGOArr.InactiveObject[id].transform;
            }
            else
            {
                GameObject parentSkeleton = new GameObject("Body:"+id);
                parentSkeleton.tag = "Body";
                sphere.transform.parent = parentSkeleton.transform;
            }
        }
    }
    
    private void RefreshBodyObject(Body body)
    {
        Vector3 pos = GetPos(body);
        DataTuple dataTuple = HandData[body.TrackingId];

        if (CoorUtils.ValidPos(pos) && dataTuple.CursorObject != null)
        {
            if (body.HandRightConfidence == TrackingConfidence.High)
            {
                // Each frame moves 30% of the remaining distance. Example: from x 0 toward 10
                // gives 3, then 5.1. A high-confidence frame also discards any partial
                // low-confidence batch.
                dataTuple.CursorObject.transform.position = Vector3.Lerp(
                dataTuple.CursorObject.transform.position,
                pos, 0.3f);
                dataTuple.RefreshCount = 0;
                dataTuple.V3Sum = Vector3.zero;
            }
            else
            {
                // Example: five low-confidence frames are summed. On the sixth, the cursor jumps
                // to the mean of those five, and that sixth frame's own sample is not used.
                if (dataTuple.RefreshCount >= MAXCOUNT)
                {
                    dataTuple.CursorObject.transform.position = dataTuple.V3Sum / MAXCOUNT;
                    dataTuple.RefreshCount = 0;
                    dataTuple.V3Sum = Vector3.zero;
                }
                else
                {
                    // RefreshCount is the number of samples summed since the last reset or jump.
                    dataTuple.V3Sum += pos;
                    dataTuple.RefreshCount += 1;
                }
            }
        }
         // Inverse spine depth. At 2 m, x and y scale become 0.5, and the current z scale is kept.
         // This runs even when the hand position was invalid.
         Vector3 newScale = new Vector3(1F / body.Joints[JointType.SpineMid].Position.Z, 1F / body.Joints[JointType.SpineMid].Position.Z, 1);
           if (CoorUtils.ValidPos(newScale))
         {
           dataTuple.CursorObject.transform.localScale = new Vector3(newScale.x, newScale.y, dataTuple.CursorObject.transform.localScale.z);
         }
         float handYPos = body.Joints[JointType.HandLeft].Position.Y;
         float headYPos = body.Joints[JointType.Head].Position.Y;

        // Grab is on only while the left hand is above the head with both values finite. Otherwise
        // it is released.
        if (CoorUtils.ValidPos(handYPos) && CoorUtils.ValidPos(headYPos) && handYPos > headYPos)
        {
            dataTuple.StickOrgan = true;
        }
        else
        {
            dataTuple.StickOrgan = false;
        }
    }

    private Vector3 GetPos(Body body)
    {
        // Maps the right hand against the ColorView plane, and the depth is then replaced by zPos.
        Vector3 pos = CoorUtils.DepthToColor(body.Joints[JointType.HandRight], _BodyManager);

        return new Vector3(pos.x, pos.y, zPos);
    }
    public IDataTuple GetDataTuple(ulong id)
    {
        if (HandData.ContainsKey(id)) return HandData[id];
        return null;
    }

    /// <summary>
    /// Finds "Cursors" by name on each call. Returns null if that object is missing or no state
    /// exists for the id.
    /// </summary>
    public static IDataTuple GetFromRCursorsGO(ulong trackingID)
    {
        GameObject CursorsGO = GameObject.Find("Cursors");

        if (CursorsGO == null)
        {
            return null;
        }

        return CursorsGO.GetComponent<RHCursor>().GetDataTuple(trackingID);
    }

    /// <summary>
    /// LHCursor overrides this to give the sphere a different name.
    /// </summary>
    protected virtual void ModifySphere(GameObject sphere)
    {
        sphere.name = "RCursor";

    }

}

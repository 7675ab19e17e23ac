using System.Collections.Generic;
using UnityEngine;
using Windows.Kinect;
/// <summary>
/// Base of the views: keeps one object per tracked body, refreshes it every frame and deletes it when the body is lost
/// </summary>
public class BodySourceView : MonoBehaviour
{
    public GameObject BodySourceManager;
    protected BodySourceManager _BodyManager;
    protected Dictionary<ulong, GameObject> _Bodies = new Dictionary<ulong, GameObject>();

    protected virtual void Update()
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
            if (body != null && body.IsTracked)
                trackedIds.Add(body.TrackingId);
        }

        // First delete untracked bodies
        foreach (ulong trackingId in new List<ulong>(_Bodies.Keys))
        {
            if (!trackedIds.Contains(trackingId))
            {
                Destroy(_Bodies[trackingId]);
                _Bodies.Remove(trackingId);
            }
        }

        foreach (var body in data)
        {
            if (body != null && body.IsTracked)
            {
                if (!_Bodies.ContainsKey(body.TrackingId))
                {
                    _Bodies[body.TrackingId] = CreateBodyObject(body.TrackingId);
                }
                RefreshBodyObject(body, _Bodies[body.TrackingId]);
            }
        }
    }

    protected virtual GameObject CreateBodyObject(ulong id)
    {
        return new GameObject("Body:" + id);
    }

    protected virtual void RefreshBodyObject(Body body, GameObject bodyObject)
    {
    }
}

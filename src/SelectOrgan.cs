/*
 * Shows, at each tracked body's spine base, the name of the organ the right-hand cursor is
 * touching. The name is read from the CollideScript on the cursor's child. One text object per
 * body is created under this object.
 */
using System;
using UnityEngine;
using Windows.Kinect;
/// <summary>
/// Used when users hover an organ with right hand to display the organ they are hovering currently
/// </summary>
public class SelectOrgan : BodySourceView
{
    public GameObject CursorsGO;

    public GameObject Text;


    protected override GameObject CreateBodyObject(ulong id)
    {
        GameObject res = Instantiate(Text);
        res.transform.SetParent(this.transform);
        return res;
    }

    protected override void RefreshBodyObject(Body body, GameObject bodyObject)
    {
        TextMesh text = bodyObject.GetComponent<TextMesh>();
        IDataTuple dataTuple = RHCursor.GetFromRCursorsGO(body.TrackingId);

        if (dataTuple == null)
        {
            return;
        }

        Transform childTrans = dataTuple.CursorObject.transform.GetChild(0);

        if (childTrans != null)
        {
            Collider2D currCollider = childTrans.GetComponent<CollideScript>().OrganCollider;
            // While not holding, the label follows the touched organ. While holding, the label
            // keeps its last value unless it reads "None". A missing collider always sets "None",
            // and the first collider after "None" sets the name regardless of the hold.
            if (!dataTuple.StickOrgan && currCollider != null && !text.text.Equals("None"))
            {
                text.text = currCollider.name;
            }
            else if (currCollider == null)
            {
                text.text = "None";
            }
            else if (text.text.Equals("None"))
            {
                text.text = currCollider.name;
            }

        }
        else
        {
            text.text = "None";
        }

        Vector3 spineBasePos = CoorUtils.DepthToColor(body.Joints[JointType.SpineBase], this.transform, _BodyManager);

        if (CoorUtils.ValidPos(spineBasePos))
        {
            // Depth is fixed at 150 regardless of body distance.
            bodyObject.transform.position = new Vector3(spineBasePos.x, spineBasePos.y, 150);

        }
        else if (!body.IsTracked)
        {
            // The text is removed only when the position is invalid and the body is no longer
            // tracked.
            Destroy(bodyObject);
        }
    }
}

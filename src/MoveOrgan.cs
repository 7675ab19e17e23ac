using UnityEngine;
using Windows.Kinect;
/// <summary>
/// Used to receive input from the kinect
/// </summary>
public class MoveOrgan : BodySourceView //Responsible to grab organ
{
    //the parent of all cursors, which is game object "Cursors" as originally designed 
    public GameObject CursorsGO;

    protected override void RefreshBodyObject(Body body, GameObject bodyObject)
    {
        //Finds and gets RHCursor class attached with Cursors game object
        IDataTuple dataTuple = RHCursor.GetFromRCursorsGO(body.TrackingId);

        if (dataTuple == null)
        {
            return;
        }

        // This first child carries the CollideScript that reports the organ under the cursor.
        Transform childTrans = dataTuple.CursorObject.transform.GetChild(0);

        // Right hand above the head with the left below it puts every child of this body's Full
        // Organ back at its stored local position.
        if (ResetOn(body))
        {
            ResetGameObject(childTrans.root.Find("Full Organ"));
        }

        CollideScript csc = childTrans.GetComponent<CollideScript>();
        Collider2D currCollider = dataTuple.organCollided;

        if (dataTuple.StickOrgan && csc != null)
        {
            if (currCollider == null)
            {
                // The organ is grabbed on the first held frame. Since currCollider was read before
                // this assignment, dragging starts on the next frame.
                dataTuple.organCollided = csc.OrganCollider;
            }

            if (currCollider != null)
            {
                Vector3 cursorPos = dataTuple.CursorObject.transform.position;
                Vector3 organPos = new Vector3(cursorPos.x, cursorPos.y, currCollider.transform.position.z);
                // Covers 60% of the remaining distance each frame and keeps the organ's own depth.
                // For example, a gap of 10 shrinks to 4.
                currCollider.transform.position = Vector3.Lerp(currCollider.transform.position, organPos, 0.6f);
            }
        }
        if (!dataTuple.StickOrgan)
        {
            // Letting go clears the held organ, so the next hold grabs afresh.
            dataTuple.organCollided = null;
        }
    }

    private void ResetGameObject(Transform organParent)
    {
        for(int i = 0; i < organParent.childCount; i++)
        {
            // Child index i is cast to OrganName, so the children must follow the enum's order.
            organParent.GetChild(i).localPosition = OrganOriPos.GetOriLocalPos((OrganOriPos.OrganName)i);
        }
    }
    /// <summary>
    /// Detects when body parts (body[JointType.X].Position.Y) are aligned in a certain way, check the if-clause to see details
    /// </summary>
    private bool ResetOn(Body body)
    {
        float handRightY = body.Joints[JointType.HandRight].Position.Y;
        float handLeftY = body.Joints[JointType.HandLeft].Position.Y;
        float headY = body.Joints[JointType.Head].Position.Y;

        return /*Being Tracked*/!(float.IsNaN(handRightY) || float.IsInfinity(handRightY) || float.IsInfinity(handLeftY) ||
                                   float.IsNaN(handLeftY) || float.IsNaN(headY) || float.IsInfinity(headY)) &&
                /*left hand is lower than head*/handLeftY < headY &&
                /*right hand is higher than head*/handRightY > headY;
    }
}

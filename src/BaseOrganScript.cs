using UnityEngine;
using Windows.Kinect;
/// <summary>
/// Lays a model from Resources over each body, at the place its subclass gives
/// </summary>
public abstract class BaseOrganScript : BodySourceView
{
    public string organName; //name of the model inside the body's group
    public float X_Scale = 1;
    public float Y_Scale = 1;
    public float Z_Scale = 1;
    public string filepath = "Multiple Organs/FullOrganV4"; //model to load from Resources
    public float flipX; //rotation about X
    public float flipZ; //rotation about Z

    protected abstract Vector3 OrganPos(Body body);

    protected override GameObject CreateBodyObject(ulong id)
    {
        // HightlightOrgan parses the id back from this root name, and RHCursor finds the group by its tag.
        GameObject group = new GameObject("Body:" + id);
        group.tag = "Body";

        GameObject organ = Instantiate(Resources.Load(filepath) as GameObject);
        organ.name = organName;
        organ.transform.localScale = new Vector3(X_Scale, Y_Scale, Z_Scale);
        organ.transform.localEulerAngles = new Vector3(flipX, 0, flipZ);
        organ.transform.parent = group.transform;
        return group;
    }

    protected override void RefreshBodyObject(Body body, GameObject bodyObject)
    {
        Vector3 pos = OrganPos(body);

        // While the model cannot be placed its group is hidden and kept in InactiveGOArr, where RHCursor looks.
        if (CoorUtils.ValidPos(pos))
        {
            bodyObject.SetActive(true);
            InactiveGOArr.InactiveObject.Remove(body.TrackingId);
            bodyObject.transform.Find(organName).position = pos;
        }
        else
        {
            bodyObject.SetActive(false);
            InactiveGOArr.InactiveObject[body.TrackingId] = bodyObject;
        }
    }
}

/*
 * Keeps a pool of six info objects per body and shows at most one of them. The one shown belongs
 * to the organ that the body's right-hand cursor is hovering or holding, and it is moved to the
 * head's position on the view plane. The pool is built in Awake from PoolOfInfo, so PoolOfInfo
 * must hold six prefabs. MoveText is the per-frame entry point, called by OrganInfo.
 */
using UnityEngine;
using Windows.Kinect;
/// <summary>
/// Displays organ information when used alongside OrganInfo
/// </summary>
public class OrganInfoScript : MonoBehaviour
{
    /// <summary>
    /// Pool size. Each organ's RefToOrganInfo.TextNumber indexes into this pool.
    /// </summary>
    private const int NUMOFOBJ = 6;
    /// <summary>
    /// Fixed depth at which info objects are placed.
    /// </summary>
    private const float zPos = 149f;

    private GameObject CursorsGO;
    public Vector3 Scale;
    public GameObject[] PoolOfInfo = new GameObject[NUMOFOBJ];
    private GameObject[] PoolObject = new GameObject[NUMOFOBJ];

    void Awake()
    {
        for (int i = 0; i < NUMOFOBJ; i++)
        {
            PoolObject[i] = Instantiate(PoolOfInfo[i]);
            PoolObject[i].transform.position = new Vector3(0, 0, zPos);
            PoolObject[i].transform.SetParent(transform);
            PoolObject[i].transform.localScale = Scale;
            PoolObject[i].SetActive(false);
        }

        // Looked up once by name. This object must carry the RHCursor component.
        CursorsGO = GameObject.Find("Cursors");

    }

    //activates object based on the type of body and hand it is sent
    private GameObject ActivateObject(Body body)
    {
        IDataTuple dataTuple = CursorsGO.GetComponent<RHCursor>().GetDataTuple(body.TrackingId);

        if (dataTuple == null)
        {
            return null;
        }

        Transform childTrans = dataTuple.CursorObject.transform.GetChild(0);
        Collider2D currCollider = null;
        Transform organ = null;

        // While not holding, the organ under the cursor child's collider is used. While holding,
        // the stored held organ is used, so its text stays shown after the cursor leaves it.
        if (childTrans != null)
        {
            if (!dataTuple.StickOrgan)
                currCollider = childTrans.GetComponent<CollideScript>().OrganCollider;
            else if (dataTuple.organCollided != null)
                organ = dataTuple.organCollided.transform;
        }
        //when the organ is not sticked
        if (currCollider != null)
        {
            organ = currCollider.transform;
        }
        GameObject result = null;
        // Deactivates every pool entry except the one whose index equals the organ's TextNumber.
        // With no organ, all are hidden and null is returned.
        for (int i = 0; i < NUMOFOBJ; i++)
        {
            if (organ != null && i == organ.GetComponent<RefToOrganInfo>().TextNumber)
            {
                PoolObject[i].SetActive(true);
                result = PoolObject[i];
            }
            else
            {
                PoolObject[i].SetActive(false);
            }
        }
        return result;
    }
    //moves text to where appropriate
    public void MoveText(Body body, BodySourceManager bodyManager)
    {
        Vector3 head = CoorUtils.DepthToColor(body.Joints[JointType.Head], bodyManager);
        GameObject thisOne = ActivateObject(body);

        // Leaves the text where it was when the head position cannot be mapped.
        if (thisOne != null && CoorUtils.ValidPos(head))
        {
            thisOne.transform.position = new Vector3(head.x, head.y, zPos);
        }

    }

}

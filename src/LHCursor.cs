using UnityEngine;
using Windows.Kinect;
/// <summary>
/// Accepts input from kinect for the cursor
/// </summary>
public class LHCursor : RHCursor
{

    public GameObject OnPrefab; //on-sphere prefab. A prefab is a pre-made object used to instantiate a copy
    public GameObject OffPrefab; //off-sphere prefab
    private GameObject OnObject;
    private GameObject OffObject;
    /*active object to differentiate whether the hand is open or closed, so that users can use only hand for 
      closing and opening, but we present hands by two spheres
     */ 
    private GameObject ActiveObject; 

    /// <summary>
    /// Both hand spheres are made once. The off sphere starts visible and active.
    /// </summary>
    void Awake(){
        OnObject = Instantiate(OnPrefab);
        OffObject = Instantiate(OffPrefab);
        OnObject.SetActive(false);
        OffObject.SetActive(true);
        ActiveObject = OffObject;
    }
    protected override void ModifySphere(GameObject sphere)
    {
        // Distinct from the RCursor name that RHCursor gives its own sphere.
        sphere.name = "LCursor";
    }

    protected override void RefreshBodyObject(Body body, GameObject bodyObject)
    {
        base.RefreshBodyObject(body, bodyObject);
            
    }
}

/*
 * Records the initial transforms of the FullOrganV4 prefab's children under Resources, keyed by
 * organ in child order, so that organs can be reset. The dictionary is static and filled in Awake.
 * The getters throw KeyNotFoundException if they are called before Awake or for an organ without a
 * child.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Stores the original position of all organs. Use this information to reset organ positions
/// </summary>
public class OrganOriPos : MonoBehaviour
{
    private class OriDataCont
    {
        public OriDataCont()
        {

        }
        public Vector3 LocalPosition { get; set; }
        public Vector3 LocalScale { get; set; }
    }

    public enum OrganName
    {
        HEART,
        STOMACH,
        LIVER,
        LLUNG,
        RLUNG,
        INTESTINE,
        TRACHEA
    }

    private static Dictionary<OrganName, Transform> _OriPos = new Dictionary<OrganName, Transform>();

    void Awake()
    {
        GameObject obj = Resources.Load("Multiple Organs/FullOrganV4") as GameObject;

        if(obj != null)
        {
            for(int i = 0; i < obj.transform.childCount; i++)
            {
                // Child i maps to HEART + i, so the prefab's child order must match the enum
                // order.
                _OriPos[OrganName.HEART + i] = obj.transform.GetChild(i);
            }
        }


    }

    public static Vector3 GetOriLocalPos(OrganName organ)
    {
        // The stored Transforms belong to the loaded prefab asset, not to scene instances.
        return _OriPos[organ].transform.localPosition;
    }

    public static Vector3 GetOriAbsPos(OrganName organ)
    {
        return _OriPos[organ].transform.position;
    }

    public static Vector3 GetOriScale(OrganName organ)
    {
        return _OriPos[organ].transform.localScale;
    }
    
}

using UnityEngine;
/// <summary>
/// Used to connect the gameobject display and the organ informatino
/// </summary>
public class RefToOrganInfo : MonoBehaviour
{

    /// <summary>
    /// Index of this organ's card in OrganInfoScript's pool, from 0 to 5.
    /// </summary>
    public int TextNumber;
}

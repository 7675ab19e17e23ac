using UnityEngine;

/// <summary>
/// A class implementing the interface IDataTuple. Helpful when reading organ values
/// </summary>
public class DataTuple: IDataTuple
{
    public DataTuple()
    {

    }
    /// <summary>
    /// Set every frame by RHCursor. It is true while the left hand is above the head.
    /// </summary>
    public bool StickOrgan { get; set; }
    public GameObject CursorObject { get; set; }
    public int RefreshCount { get; set; }
    public Vector3 V3Sum { get; set; }
    public Collider2D organCollided { get; set; }
}

using UnityEngine;

/// <summary>
/// The cursor state of one body, kept by RHCursor and read by the scripts that grab, name, show and light organs
/// </summary>
public interface IDataTuple
{
    bool StickOrgan { get; set; }
    GameObject CursorObject { get; set; }
    int RefreshCount { get; set; }
    Vector3 V3Sum { get; set; }
    Collider2D organCollided { get; set; }
}

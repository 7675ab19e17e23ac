/*
 * Shared map from body tracking id to a parent object, consulted by RHCursor.
 */
using System.Collections.Generic;
using UnityEngine;

public static class InactiveGOArr
{
     public static Dictionary<ulong, GameObject> InactiveObject = new Dictionary<ulong, GameObject>();
}

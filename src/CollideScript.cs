using UnityEngine;
/// <summary>
/// Sits on the cursor's first child and keeps the organ the cursor is on
/// </summary>
public class CollideScript : MonoBehaviour
{
    /// <summary>
    /// The Organ-tagged collider under the cursor, null when there is none.
    /// </summary>
    public Collider2D OrganCollider;

    void OnTriggerEnter2D(Collider2D other)
    {
        OnTriggerStay2D(other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag.Equals("Organ"))
        {
            OrganCollider = other;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other == OrganCollider)
        {
            OrganCollider = null;
        }
    }
}

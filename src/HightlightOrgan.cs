/*
 * Sets an emission glow on organ materials while a trigger contact stays and clears it on exit. It
 * uses the per-body cursor state kept by RHCursor. The glow is yellow while the organ is held and
 * red while it is only hovered.
 */
using UnityEngine;

public class HightlightOrgan: MonoBehaviour
{
    private float emission = 0;
    private GameObject CursorGO;

    void Awake()
    {
        CursorGO = GameObject.FindGameObjectWithTag("Cursor");
    }

    void OnTriggerStay2D(Collider2D other)
    {
        emission = .05f;
        ChangeEmission(other);
    }


    void OnTriggerExit2D(Collider2D other)
    {

        emission = 0f;
        ChangeEmission(other);
    }

    void ChangeEmission(Collider2D other)
    {
        if (!other.tag.Equals("Organ"))
        {
            return;
        }

        // The root object's name is expected to be "Body:" followed by the tracking id.
        // Substring(5) strips that prefix before parsing, and ulong.Parse throws if the rest is
        // not a number.
        IDataTuple dataTuple = CursorGO.GetComponent<RHCursor>().GetDataTuple(ulong.Parse(transform.root.name.Substring(5)));

        if (dataTuple == null)
        {
            return;
        }

        Material material;
        Material rightHandOrganMaterial = null;
        // While an organ is already held, the glow is applied to the held organ rather than to the
        // one currently touched.
        if (dataTuple.organCollided != null)
        {
            material = dataTuple.organCollided.GetComponent<Renderer>().material;
            rightHandOrganMaterial = other.GetComponent<Renderer>().material;
        }
        else
        {
            material = other.GetComponent<Renderer>().material;
        }

        Color baseColor = dataTuple.StickOrgan ? Color.yellow : Color.red;
        Color finalColor = baseColor * Mathf.LinearToGammaSpace(emission);

        material.SetColor("_EmissionColor", finalColor);
    }
}

using UnityEngine;
/// <summary>
/// Used to play an audio when preset conditions are satisfied
/// </summary>
public class PlayAudioOnCollide : MonoBehaviour
{


    void OnTriggerEnter2D(Collider2D other)
    {
        // Plays on every trigger entry by any collider. This needs an AudioSource on the same
        // object.
        gameObject.GetComponent<AudioSource>().Play();
    }

}

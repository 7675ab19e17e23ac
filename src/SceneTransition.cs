/*
 * Waits after the scene starts, then loads the other scene: build index 0 goes to index 1 after 20
 * seconds, and any other scene goes back to index 0 after 10 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition : MonoBehaviour
{
    /// <summary>
    /// The values 0 and 1 are cast to build indices, so the build scene order must match.
    /// </summary>
    enum SceneEnum { MAIN, CREDITS }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        if(SceneManager.GetActiveScene().buildIndex == (int)SceneEnum.MAIN)
        {
            yield return new WaitForSeconds(20f);
            SceneManager.LoadScene((int)SceneEnum.CREDITS);
        }
        else
        {
            // Any scene other than index 0 ends up here.
            yield return new WaitForSeconds(10);
            SceneManager.LoadScene((int)SceneEnum.MAIN);
        }
    }
}

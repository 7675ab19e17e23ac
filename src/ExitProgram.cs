/*
 * Polls the keyboard each frame. Return reloads the scene at build index 0, and Escape quits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitProgram: MonoBehaviour {

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene(0);
        }
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}

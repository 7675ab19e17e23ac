using UnityEngine;
/// <summary>
/// Used to map out human body size
/// </summary>
public class ScalePlane : MonoBehaviour
{
    void Start()
    {
        float height = Camera.main.orthographicSize * 2;
        // Fills the orthographic view: size 5 at 16:9 gives 10 high and about 17.8 wide.
        float width = height * Screen.width / Screen.height;
        transform.localScale = new Vector3(width, height, 0.1f);
    }


}

/*
 * Each frame, sets the orthographic camera's half-height so the sprite's world width exactly spans
 * the screen width.
 */
using UnityEngine;

public class CameraSizer : MonoBehaviour
{
    public SpriteRenderer sceneSize;     // size of the playing field. We want this to fit in our screen no matter what.
    private Camera cam;    // camera component

    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Visible width is 2 × size × width ÷ height. A 10-wide field on 1920×1080 gives 10 × 1080
        // ÷ 1920 × 0.5 = 2.8125, and 2 × 2.8125 × 1920 ÷ 1080 = 10.
        float sizeFit = sceneSize.bounds.size.x * Screen.height / Screen.width * 0.5f;   // calculating the value to display scene properly
        cam.orthographicSize = sizeFit;     // this is the main function
    }
}

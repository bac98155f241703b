using UnityEngine;

public class Scrolling : MonoBehaviour
{
    public float resetPosX;
    public float startPosX;
    public float scrollSpeed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves left at scrollSpeed units per second. Once x reaches resetPosX it jumps to
        // startPosX, and y and z are set to 0.
        transform.position = transform.position + new Vector3(-scrollSpeed * Time.deltaTime, 0, 0);

        if (transform.position.x <= resetPosX)
        {
            transform.position = new Vector3(startPosX, 0, 0);
        }
    }
}

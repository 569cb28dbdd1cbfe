using UnityEngine;

public class MouseTrail : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Follows only while left button held; release leaves last position.
        if(Input.GetMouseButton(0))
            transform.position = Input.mousePosition;
    }
}

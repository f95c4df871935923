/*
 * Pans the main camera by dragging with the left mouse button: the world point grabbed when the
 * drag starts stays under the cursor each frame, and any move that would leave fixed x and y
 * limits is skipped.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    private Vector3 ResetCamera;
    private Vector3 Origin;
    private Vector3 Diference;
    private bool Drag;
    private GUIStyle ObjTroopsGuiStyle;

	// Use this for initialization
	void Start ()
    {
        ResetCamera = Camera.main.transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate ()
    {
        if (Input.GetMouseButton(0))
        {
            // The cursor's world point relative to the camera, recomputed every frame while the
            // button is held.
            Diference = (Camera.main.ScreenToWorldPoint(Input.mousePosition)) - Camera.main.transform.position;
            if (Drag == false)
            {
                Drag = true;
                // The anchor is captured once per drag and is replaced only after the button is
                // released.
                Origin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        }
        else
        {
            Drag = false;
        }
        if (Drag == true)
        {
            // The move is applied only when the target x lies between 1 and 10 and y between -13
            // and 0, both exclusive; for example, a target of (0.5, -4) is skipped and the camera
            // stays where it is.
            if ((Origin - Diference).x > 1)
            {
                if ((Origin - Diference).x < 10)
                {
                    if ((Origin - Diference).y < 0)
                    {
                        if ((Origin - Diference).y > -13)
                        {
                            Camera.main.transform.position = Origin - Diference;
                        }
                    }
                }
            }
        }
    }
}

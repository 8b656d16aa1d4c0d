/*
 * Door trigger that switches the live Cinemachine camera between two configured cameras when the
 * player enters, through the VirtualCameraSelector on the object named VirtualCamera.
 */
using UnityEngine;
using Cinemachine;

public class TouchDoor : MonoBehaviour
{
    [SerializeField]
    private CinemachineVirtualCamera beforeCamera;
    [SerializeField]
    private CinemachineVirtualCamera nextCamera;
    VirtualCameraSelector cameraSelector;
    // Start is called before the first frame update
    void Start()
    {
        cameraSelector = GameObject.Find("VirtualCamera").GetComponent<VirtualCameraSelector>();
    }

    public CinemachineVirtualCamera NextCamera()
    {
        return nextCamera;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            CinemachineVirtualCamera currentCamera = cameraSelector.CurrentCamera();
            Debug.Log("TouchDoor" + currentCamera);

            // Entering while on beforeCamera goes to nextCamera and the reverse, so each pass
            // through the door toggles the view; any other current camera falls back to
            // nextCamera.
            if (currentCamera == beforeCamera)
            {
                cameraSelector.ChangeCamera(nextCamera);
            }
            else if (currentCamera == nextCamera)
            {
                cameraSelector.ChangeCamera(beforeCamera);
            }
            else
            {
                Debug.Log("Error");
                cameraSelector.ChangeCamera(nextCamera);
            }
        }
    }
}

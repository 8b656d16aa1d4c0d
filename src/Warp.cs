/*
 * Trigger that moves the player to a set position on entry and, when a next camera is assigned,
 * makes that camera live through the VirtualCameraSelector singleton.
 */
using UnityEngine;
using Cinemachine;

public class Warp : MonoBehaviour
{
    [SerializeField]
    private Transform WarpPosition;
    [SerializeField]
    private CinemachineVirtualCamera NextStageCamera;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            Debug.Log("WarpArea");
            collision.gameObject.transform.position = WarpPosition.position;
            if(NextStageCamera != null)
            {
                VirtualCameraSelector.Instance.ChangeCamera(NextStageCamera);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        
    }
}

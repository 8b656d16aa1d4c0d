/*
 * Moves the player to a set position behind a fade. Time is frozen during the fade-out, camera
 * damping is zeroed so the camera follows the jump, and the confiner bound is swapped. After the
 * fade-in, time and the original damping are restored. A flag ignores new entries while a
 * transition runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class Warpkai : MonoBehaviour
{
    [SerializeField]
    private Transform WarpPosition;
    [SerializeField]
    private CompositeCollider2D NextStageCameraRange;
    [SerializeField]
    private float transition_time = 1f;

    CinemachineBrain cmBrain;
    GameObject vCamObj;
    CinemachineConfiner chi_confiner;
    CinemachineVirtualCamera chi_vcam;
    CinemachineFramingTransposer framing_transposer;
    ICinemachineCamera icCam;

    private bool ontransition;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Debug.Log("WarpArea");
            if (!ontransition)
            {
                StartCoroutine(StageTransition(transition_time, collision));
            }
        }
    }

    IEnumerator StageTransition(float interval, Collider2D collision)
    {
        // The live virtual camera is looked up on every transition and must carry a
        // CinemachineConfiner and a FramingTransposer body, or the following accesses throw.
        cmBrain = GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<CinemachineBrain>();
        icCam = cmBrain.ActiveVirtualCamera;

        vCamObj = icCam.VirtualCameraGameObject;
        chi_confiner = vCamObj.GetComponent<CinemachineConfiner>();
        chi_vcam = vCamObj.GetComponent<CinemachineVirtualCamera>();
        framing_transposer = chi_vcam.GetCinemachineComponent<CinemachineFramingTransposer>();
        float x_damping = framing_transposer.m_XDamping;
        float y_damping = framing_transposer.m_YDamping;

        ontransition = true;
        Time.timeScale = 0f;
        // Each fade takes half the interval, e.g. a transition_time of 1 gives 0.5 out and 0.5 in.
        yield return FadeManager.Instance.FadeOut(interval/2f);
        framing_transposer.m_XDamping = 0;
        framing_transposer.m_YDamping = 0;
        // Time runs for one frame after the move so the camera, with damping at zero, can catch up
        // before time is frozen again for the fade-in.
        Time.timeScale = 1f;
        collision.gameObject.transform.position = WarpPosition.position;
        collision.gameObject.GetComponent<PlayerController>().ResetState();
        if (NextStageCameraRange != null)
        {
            chi_confiner.m_BoundingShape2D = NextStageCameraRange;
        }
        yield return null;
        Time.timeScale = 0f;
        yield return FadeManager.Instance.FadeIn(interval/2f);
        ontransition = false;
        Time.timeScale = 1f;
        framing_transposer.m_XDamping = x_damping;
        framing_transposer.m_YDamping = y_damping;
        Debug.Log(framing_transposer.m_XDamping);
        Debug.Log(framing_transposer.m_YDamping);
    }
}

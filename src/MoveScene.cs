/*
 * Loads another scene through FadeManager. Once that scene has loaded, it moves the Player-tagged
 * object to a named object and can make a named Cinemachine virtual camera follow it. ChangeScene
 * subscribes SceneLoaded before starting the load, and SceneLoaded unsubscribes itself at its end,
 * so it runs once per call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Cinemachine;

public class MoveScene : MonoBehaviour
{
    [SerializeField]
    private string Scenename;
    [SerializeField]
    private string TargetPosName;
    [SerializeField]
    private string NextCameraName;

    [SerializeField]
    private bool playerfollow;

    void Start()
    {
        
    }

    public void ChangeScene()
    {

        // The handler is added before the load starts, so it is already registered when
        // sceneLoaded fires.
        SceneManager.sceneLoaded += SceneLoaded;
        FadeManager.Instance.LoadScene(Scenename, 1f);
    }

    void SceneLoaded(Scene nextScene, LoadSceneMode mode)
    {
        //Sceneの名前（またはシーン番号）判断しなくても、

        Debug.Log(nextScene.name);
        //シーン上にあるplayerを引っ張ってきて
        GameObject target_player = GameObject.FindGameObjectWithTag("Player");


        Debug.Log(TargetPosName);


        //TargetPosNameに値が入ってたら、そこに値の格納先までpositionを移動させる
        if (TargetPosName != null)
        {
            GameObject pos = GameObject.Find(TargetPosName);

            if (pos != null)
            {
                // Clearing the name makes a later SceneLoaded on this component skip
                // repositioning.
                TargetPosName = null;

                target_player.transform.position = pos.transform.position;
            }
           

        }


        Debug.Log(NextCameraName);

        if (NextCameraName != null)
        {
            GameObject nextcamera = GameObject.Find(NextCameraName);

            if (nextcamera != null)
            {

                NextCameraName = null;

                var virtualCamera = nextcamera.GetComponent<CinemachineVirtualCamera>();

                // Without playerfollow, the camera is still looked up and its name cleared, but
                // its Follow target is left unchanged.
                if (playerfollow==true)
                {
                    virtualCamera.Follow = target_player.transform;
                }
            }
        }

        SceneManager.sceneLoaded -= SceneLoaded;
    }




}

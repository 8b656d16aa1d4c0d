/*
 * Watches the tutorial boss spawner, and the first time it reports the boss defeated, destroys the
 * object tagged BGM and has FadeManager load the next scene with a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class TutorialStageManager : MonoBehaviour
{
    [SerializeField]
    private BossSpawn tutorial_boss_spawn;
    [SerializeField]
    private float finish_fade_time;

    [SerializeField]
    private string next_scene_name = "Title";

    private bool finish;

    // Start is called before the first frame update
    void Start()
    {
    }

    void FixedUpdate()
    {
        if (tutorial_boss_spawn.bossdefeated)
        {
            // The finish flag stops the coroutine from starting again on later physics steps while
            // the boss stays defeated.
            if (!finish)
            {
                finish = true;
                StartCoroutine(StageFinish(next_scene_name, finish_fade_time));
            }
        }
    }

    IEnumerator StageFinish(string scene_name, float fade_time)
    {
        GameObject bgm_object = GameObject.FindGameObjectWithTag("BGM");
        Destroy(bgm_object);

        FadeManager.Instance.LoadScene(scene_name, fade_time);
        yield return null;
    }
}

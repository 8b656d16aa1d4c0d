/*
 * Runs the title screen. The first frame Return is held, it plays a start sound through
 * SoundEffectController and starts a coroutine that fades this sprite's alpha from 0 to 1 over
 * _fadeTime seconds, then loads _sceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    [SerializeField]
    private float _fadeTime = 3.0f;
    [SerializeField]
    private string _sceneName = "Tutorial";
    [SerializeField]
    private AudioClip _gamestartSE;
    /// <summary>
    /// Cleared on the first Return frame, so holding the key does not start further coroutines.
    /// </summary>
    private bool once = true;
    private bool enter;
    private SpriteRenderer sr
    {
        get;
        set;
    }
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Return) && once)
        {
            once = false;
            StartCoroutine(GameStart(_sceneName, _fadeTime));
        }
    }

    IEnumerator GameStart(string scene, float interval)
    {
        SoundEffectController.instance.add_SEs(_gamestartSE);
        // フェードイン
        float elapsed_time = 0.0f;
        Color color = sr.color;

        // Example: with an interval of 3 and 1.5 s elapsed, alpha is 0.5. The last pass may stop
        // just under 1, since the loop ends once elapsed time exceeds the interval.
        while (elapsed_time <= interval)
        {
            // 現在の色を正確に把握したい
            color.a = Mathf.Lerp(0.0f, 1.0f, elapsed_time / interval);
            sr.color = color;

            // 時間の経過
            elapsed_time += Time.deltaTime;
            // Waits one frame before the next alpha step.
            yield return 0;
        }


        // Runs only after the fade loop ends, so the scene change follows the full fade.
        SceneManager.LoadScene(scene);
    }
}

/*
 * Toggles the PlayableDirector on the same GameObject between paused and playing each time Q is
 * pressed, tracking the state in its own flag.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimelineManagerTest : MonoBehaviour
{
    /// <summary>
    /// Starts true, so the first Q press always pauses; the flag is never read back from the
    /// director, so it can drift if the timeline is started or stopped elsewhere.
    /// </summary>
    private bool timeline_playing = true;
    public PlayableDirector playableDirector;

    // Start is called before the first frame update
    void Start()
    {
        playableDirector = this.GetComponent<PlayableDirector>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (timeline_playing)
            {
                playableDirector.Pause();
                timeline_playing = false;
            }
            else if (!timeline_playing)
            {
                playableDirector.Resume();
                timeline_playing = true;
            }
            Debug.Log("timeline_playing:" + timeline_playing);
        }
    }

    private void PlayTimeline()
    {
        playableDirector.Play();
    }

    private void PauseTimeline()
    {
        playableDirector.Pause();
    }

    private void ResumeTimeline()
    {
        playableDirector.Resume();
    }

    private void StopTimeline()
    {
        playableDirector.Stop();
    }

}

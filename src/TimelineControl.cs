/*
 * Wraps the PlayableDirector on this object. The T key starts playback, and public methods play,
 * pause, resume, stop, swap in a timeline asset loaded from Resources under TimeLine/, and report
 * whether playback has reached the end. Start takes the director from this object with
 * GetComponent, replacing any inspector value.
 */
using UnityEngine;
using UnityEngine.Playables;

//  プログラムからタイムラインの動きを制御するためのクラス
public class TimelineControl : MonoBehaviour
{
    // プログラムからタイムラインの動きを制御するためのクラス
    [SerializeField] PlayableDirector  playableDirector;


    // Start is called before the first frame update
    void Start()
    {
        // プログラムからタイムラインの動きを制御するためのクラスをロードする
        playableDirector = GetComponent<PlayableDirector>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T) == true)
        {
            PlayTimeline();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        
        
    }

    // 再生
    public void PlayTimeline()
    {
        playableDirector.Play();
    }
    // 一時停止
    public void PauseTimeline()
    {
        playableDirector.Pause();
    }
    //　一時停止から再開
    public void ResumeTimeline()
    {
        playableDirector.Resume();
    }
    // 完全に停止？
    public void StopTimeline()
    {
        playableDirector.Stop();
    }
    // 指定したファイルのタイムラインを読み込む
    public void LoadPlayableAsset(string filePath)
    {
        // A missing asset yields null from Resources.Load, and the cast passes null through,
        // leaving no asset assigned.
        playableDirector.playableAsset = (PlayableAsset)Resources.Load("TimeLine/" + filePath);

        Debug.Log("TimeLine/" + filePath);
        Debug.Log(playableDirector);

    }

    // タイムラインの再生が終わったか
    public bool IsDone()
    {
        // Counts as done within 0.1 s of the end. For example, with a duration of 5, it returns
        // true once time reaches 4.9.
        if (playableDirector.time >= playableDirector.duration - 0.1)
        {
            return true;
        }

        return false;
    }
}

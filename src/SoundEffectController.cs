using UnityEngine;

/// <summary>
/// Plays sound effects once through the AudioSource on its object. The first instance is kept
/// across scene loads, as GameManager keeps its own.
/// </summary>
public class SoundEffectController : MonoBehaviour
{
    public static SoundEffectController instance;
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // 効果音を一回鳴らす
    public void add_SEs(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }
}

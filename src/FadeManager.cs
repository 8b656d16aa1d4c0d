using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Darkens and clears a full-screen Image around scene loads and warps. The fades run on unscaled
/// time, so they also work while Time.timeScale is 0.
/// </summary>
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
    [SerializeField]
    private Image fadeImage; // 画面全体を覆う黒いImage

    private bool isFading;

    public bool IsFading()
    {
        return isFading;
    }

    // フェードアウトしてからシーンを読み込み、フェードインする
    public void LoadScene(string scene, float time)
    {
        StartCoroutine(TransScene(scene, time));
    }

    private IEnumerator TransScene(string scene, float time)
    {
        yield return FadeOut(time);
        // The new scene is built at the end of this frame, while the fade-in has begun.
        SceneManager.LoadScene(scene);
        yield return FadeIn(time);
    }

    public IEnumerator FadeOut(float time)
    {
        return Fade(0f, 1f, time);
    }

    public IEnumerator FadeIn(float time)
    {
        return Fade(1f, 0f, time);
    }

    private IEnumerator Fade(float from, float to, float time)
    {
        isFading = true;
        for (float elapsed = 0f; elapsed < time; elapsed += Time.unscaledDeltaTime)
        {
            SetAlpha(Mathf.Lerp(from, to, elapsed / time));
            yield return null;
        }
        SetAlpha(to);
        isFading = false;
    }

    private void SetAlpha(float alpha)
    {
        Color color = fadeImage.color;
        color.a = alpha;
        fadeImage.color = color;
    }
}

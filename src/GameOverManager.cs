/*
 * Watches the player's PlayerController every frame for death. On the first frame it sees death,
 * it spawns a game-over effect at the player's position plus an offset. It then counts down five
 * seconds, fading a black image in over the last two, and finally destroys the BGM object, hides
 * the player and loads the Title scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverManager : MonoBehaviour
{
    [SerializeField] private GameObject _gameOverEffect;
    [SerializeField] Vector3 GameOverSpawnOffset;
    private GameObject player;
    private PlayerController _pc;
    private bool IsDeath, IsDeath_once;
    [SerializeField] private GameObject blackImageObject;
    [SerializeField] private Image blackImage;
    private GameObject bgmObject;
    
    private float waitTimeForLoadScene = 5f;
    private static float fadeTime = 2.0f;

    void Start()
    {
        player = GameObject.Find("Player");
        _pc = player.GetComponent<PlayerController>();
        bgmObject = GameObject.Find("BGM");
    }
    
    void Update()
    {
        GameOver();    
    }

    private void GameOver()
    {
        IsDeath= _pc.IsDeath;
        // IsDeath_once keeps the effect to a single spawn while death stays true on later frames.
        if(IsDeath && !IsDeath_once)
        {
            Debug.Log("ゲームオーバーエフェクト発生");
            Instantiate(_gameOverEffect, _pc.transform.position+GameOverSpawnOffset, Quaternion.identity);
            IsDeath_once = true;
        }
        if(IsDeath)
        {
            waitTimeForLoadScene -= Time.deltaTime;
            if(waitTimeForLoadScene <= fadeTime && waitTimeForLoadScene > 0)
            {
                blackImageObject.SetActive(true);
                // Alpha is the share of the fade already elapsed: 1.5 s left gives 0.25, and 0.5 s
                // left gives 0.75.
                blackImage.color = new Color(blackImage.color.r, blackImage.color.g, blackImage.color.b, (fadeTime-waitTimeForLoadScene)/fadeTime);
            }

            if(waitTimeForLoadScene <= 0)
            {
                Destroy(bgmObject);
                player.SetActive(false);
                SceneManager.LoadScene("Title");
            }
            
        }

    }
}

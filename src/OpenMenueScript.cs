using UnityEngine;
using UnityEngine.UI;

public class OpenMenueScript : MonoBehaviour
{   
    [SerializeField] 
    private GameObject menueObject; // menueを開いてメニュー画面を開くため
    /// <summary>
    /// true means the menu is currently closed. The first press of E opens it.
    /// </summary>
    private bool isWorking = true; // メニューが開いているかどうかでフラグ立て。最初は開いているように


    // Start is called before the first frame update
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {
        // もしメニューの展開ボタンが押されたら開閉する
        if (PushDownOpenMenueKey() == true)
        {
            // メニューが開いていたら
            if (isWorking == true)
            {
                // Opening the menu pauses the game. Closing it restores timeScale to 1.
                Time.timeScale = 0; // 時間の進むスピードを０にする
                menueObject.SetActive(true);
                isWorking = false;
            }
            // メニューが開いていなかったら
            else
            {
                Time.timeScale = 1; // 時間の進むスピードを１にする
                menueObject.SetActive(false);
                isWorking = true;
            }
        }
    }

    // 開くボタンが押されたら true
    private bool PushDownOpenMenueKey()
    {
        return Input.GetKeyDown(KeyCode.E);
    }

}

/*
 * Implements a 2D pickup. It tracks whether a collider tagged Player overlaps it, and when the
 * pickup condition holds, it sends its itemID through an ItemRecieveInterface event to the object
 * tagged ItemPorch and then destroys itself. autoGotten chooses whether touching is enough or an F
 * press while touching is needed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;




public class ItemScript : MonoBehaviour
{
    /// <summary>
    /// Filled in Start by looking up the ItemPorch tag rather than set in the inspector.
    /// </summary>
    private GameObject playerObject;// アイテムを得たことをシステムに伝達するため
    [SerializeField]
    private int itemID = 1;// アイテムのID
    private bool touchPlayerFlag = false;// プレイヤーが触れているか
    [SerializeField]
    private bool autoGotten = true;// 触れたら自動的に入手したことになるかどうか


    // Start is called before the first frame update
    void Start()
    {
        // playerObjectを取得
        playerObject = GameObject.FindGameObjectWithTag("ItemPorch");
    }

    // Update is called once per frame
    void Update()
    {
        // アイテムを取ったと判定される条件のとき
        if (touchPlayerFlag == true && ItemGetFlag() == true)
        {
            //playerObjectにItemRecieveInterfaceのRecieveGetItem(次のアイテムIDを返す処理関数)を実行
            ExecuteEvents.Execute<ItemRecieveInterface>(playerObject, null, (reciever, eventData) => reciever.RecieveGetItem(itemID));
            //アイテムは消去
            Destroy(this.gameObject);
        }
    }



    //プレイヤーが触れているかどうかのステータスを決める
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders tagged Player count; other overlaps leave the flag unchanged.
        if(collision.gameObject.CompareTag("Player") == true)
        {
            touchPlayerFlag = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player") == true)
        {
            // Clearing the flag on exit means an F press after walking away picks nothing up.
            touchPlayerFlag = false;
        }
    }





    //アイテムを入手したかどうかの判定もと
    private bool ItemGetFlag()
    {
        // 自動的に入手する場合
        if (autoGotten == true)
        {
            return true;
        }
        // Fキーを押したら獲得する
        else
        {
            // GetKeyDown is true only on the frame F goes down, so the press must happen while
            // touching; holding F from before contact does not count.
            return Input.GetKeyDown(KeyCode.F);
        }
    }





}

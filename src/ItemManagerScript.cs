using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemManagerScript : MonoBehaviour, ItemRecieveInterface
{
    /// <summary>
    /// The field initializer uses a const declared below. This is legal because consts are
    /// compile-time values.
    /// </summary>
    private bool[] identifiedItemFlag = new bool[NUMBER_OF_ITEM_KIND];
    //アイテムの個数
    private const int NUMBER_OF_ITEM_KIND = 8;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // idheaのアイテムを得たとして処理
    public void GetItem(int id)
    {
        //　アイテムのIDをもとに、得たことを識別する
        identifiedItemFlag[id - 1] = true;
    }
    
    // idheaのアイテムを持っているか返す
    public bool GetIdentifiedFlag(int id)
    {
        return identifiedItemFlag[id - 1];
    }

    /// <summary>
    /// Entry point for ExecuteEvents dispatched from ItemScript onto the object tagged "ItemPorch".
    /// </summary>
    public void RecieveGetItem(int id)
    {
        GetItem(id);
    }


}

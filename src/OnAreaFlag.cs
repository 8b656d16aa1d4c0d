/*
 * Tracks whether a Player-tagged collider is inside this trigger and exposes that through query
 * methods. It also keeps a reference to the player it last saw.
 */
using UnityEngine;

public class OnAreaFlag : MonoBehaviour
{
    private bool onarea;//フラグ
    private bool enterarea;//フラグ

    GameObject player;//感知したプレイヤー格納用
    void Start()
    {
        //初期化
        onarea = false;
        enterarea = false;

        
    }

    public bool OnArea()
    {
        return onarea;
    }

    public bool OutofArea()
    {
        return !(onarea);
    }

    public bool EnterArea()
    {
        return enterarea;
    }

    public GameObject FindPlayer()
    {
        return player;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Debug.Log("EnterArea");
            onarea = true;
            // enterarea stays true only until the next stay or exit callback clears it, so
            // EnterArea marks the first physics step of contact.
            enterarea = true;
            player = collision.gameObject;
            
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Debug.Log("OnArea");
            onarea = true;
            enterarea = false;
            player = collision.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            onarea = false;
            enterarea = false;
            // The reference is kept after exit, so FindPlayer still returns the player that just
            // left.
            player = collision.gameObject;
        }
    }


}

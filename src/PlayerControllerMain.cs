/*
 * Moves a 2D player from input each frame. The horizontal axis sets x velocity, Space jumps only
 * when a short downward box cast hits the ground layer, and vertical speed is clamped to
 * maxDownSpeed.
 */
using UnityEngine;

public class PlayerControllerMain : MonoBehaviour
{
    [SerializeField]
    private float xSpeed;//横移動速度

    [SerializeField]
    private float jumpPower;//ジャンプ時に加わる力

    [SerializeField]
    private float maxDownSpeed;//落下中の速度(負の値にすると上りに対応される)

    [SerializeField]
    private BoxCollider2D Collider;//プレイヤーの大きさに対応したコライダー

    [SerializeField]
    private LayerMask GroundLayermask;//地面

    private float x_input;//横入力値

    private bool jump_input;//ジャンプする

    private Rigidbody2D rb;//プレイヤーの速度

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();//速度を取得
    }

    void Update()
    {
        x_input = Input.GetAxisRaw("Horizontal");//水平方向の入力を-1、0、1の整数で取得

        // Velocity is overwritten every frame, so no horizontal momentum carries over; releasing
        // the input stops the player at once.
        rb.velocity = new Vector2(x_input * xSpeed, rb.velocity.y); // 入力値を移動速度に適用して物理演算(y速度はそのまま取得して格納)

        jump_input = Input.GetKeyDown("space");//ジャンプのボタンを押したら(Spaceキー)

        if (IsGrounded() && jump_input)
        {
            rb.velocity = new Vector2(rb.velocity.x, jumpPower);//接地していればジャンプ(y速度を上昇)
        }
        // The comparison is signed, so maxDownSpeed must be negative to cap falling: -10 turns a
        // -14 fall into -10, while a positive value would lift every slower vertical speed up to
        // it.
        if (rb.velocity.y <= maxDownSpeed)//下向きの速度が秒速maxDownSpeed以下の時
        {
            rb.velocity = new Vector2(rb.velocity.x, maxDownSpeed);//下向きの速度を指定値に固定
        }
    }

    private bool IsGrounded()//接地しているかを返す
    {
        return Physics2D.BoxCast(Collider.bounds.center, Collider.bounds.size, 0, Vector2.down, 0.1f, GroundLayermask);//当たり判定サイズで下方向に0.1の値で判定(地面であればtrue)
    }
}

/*
 * Handles parallax and endless tiling for a sprite background that follows _followCamera. Each
 * physics step it places the sprite at its start position plus the camera position scaled by
 * _parallaxEffect. When the camera position scaled by 1 - _parallaxEffect gets more than one
 * sprite width or height away from the start, the start shifts by that size so the image repeats.
 */
using UnityEngine;


public class ParallaxBackgrounds : MonoBehaviour
{
    // BackGroundの元により画像の大きさ
    private float x_length, y_length;
    // 背景画像の初期位置
    private float x_startpos, y_startpos;
    // どのカメラについていくか
    [SerializeField]
    private GameObject _followCamera = null;
    // 0.0の時は距離によって背景と前景の動き方は同じ。
    //値が決まると背景画像は移動しない。各要素によって速さが変わる。
    [SerializeField]
    private float _parallaxEffect;
    // 背景を再度映す位置
    [SerializeField]
    private float _cameraPoint;




    // Start is called before the first frame update
    void Start()
    {
        // もともと画像に設定されている大きさを考慮しない
        x_startpos = transform.position.x;
        y_startpos = transform.position.y;

        // もともと画像に設定されている大きさを考慮した時の大きさに
        x_length = GetComponent<SpriteRenderer>().bounds.size.x;
        // bounds gives the world-space size, so the sprite's scale is included.
        y_length = GetComponent<SpriteRenderer>().bounds.size.y;
    }

    // 一定間隔で呼ばれる
    void FixedUpdate()
    {
        // Example: with _parallaxEffect 0.5 and camera x 10, move_x is 5 and dist_x is 5. With 1
        // the sprite moves fully with the camera, and with 0 it stays put.
        float dist_x = (_followCamera.transform.position.x * (1 - _parallaxEffect));
        float dist_y = (_followCamera.transform.position.y * (1 - _parallaxEffect));
        float move_x = (_followCamera.transform.position.x * _parallaxEffect);
        float move_y = (_followCamera.transform.position.y * _parallaxEffect);

        transform.position = new Vector3(x_startpos + move_x, y_startpos + move_y, transform.position.z);

        // カメラポイントを超えたら次の背景画像に移動する
        if (dist_x > x_startpos + x_length)
        {
            // Only one tile shift per axis happens per step, so a camera jump of several widths
            // takes several steps to catch up.
            x_startpos += x_length;
        }
        else if (dist_x < x_startpos - x_length)
        {
            x_startpos -= x_length;
        }

        if (dist_y > y_startpos + y_length)
        {
            y_startpos += y_length;
        }
        else if (dist_y < y_startpos - y_length)
        {
            y_startpos -= y_length;
        }
    }
}

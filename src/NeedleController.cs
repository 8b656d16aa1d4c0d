/*
 * Moves a needle along its local up axis every frame and steps it through states driven by whether
 * its renderer is visible. While rising, once it leaves view it is flipped to point down and
 * placed above the player at a random horizontal offset. It then falls until it leaves view again
 * and deactivates itself. Touching the player deals atk damage through IDamageable and also
 * deactivates it.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class NeedleController : MonoBehaviour
{
    [SerializeField]
    private float Speed = 5f;
    [SerializeField]
    private int atk = 10;
    [SerializeField]
    private float turn_hei = 5f;
    [SerializeField]
    private float down_range = 5f;
    private float down_range_random;
    Rigidbody2D rb;
    Vector3 def_pos;
    private GameObject player;
    Renderer targetRenderer;

    private State state;
    private enum State
    {
        Idle,
        Up,
        MoveOutOfStage,
        Down,
    }


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        def_pos = transform.position;

        player = GameObject.FindWithTag("Player");

        targetRenderer = GetComponent<Renderer>();
        // Picked once in Start, so every reactivation of this object reuses the same offset. For
        // example, a down_range of 5 gives a value from -5 to 5.
        down_range_random = UnityEngine.Random.Range(-down_range, down_range);
        state = State.Up;
    }

    // Update is called once per frame
    void Update()
    {
        switch(state)
        {
            case State.Up:
                if(targetRenderer.isVisible == false)
                {
                    transform.localEulerAngles = new Vector3(0, 0, 180);
                    // With the player at (10, 2), an offset of 3 and turn_hei 5, the needle is
                    // placed at (13, 7).
                    transform.position = new Vector2(player.transform.position.x + down_range_random, player.transform.position.y + turn_hei);
                    state = State.MoveOutOfStage;
                }

                break;
            case State.MoveOutOfStage:
                if(targetRenderer.isVisible == true)
                {
                    state = State.Down;
                }

                break;
            case State.Down:
                if (targetRenderer.isVisible == false)
                {
                    // It goes back to Up before deactivating, so a re-enabled needle runs through
                    // the state cycle again.
                    state = State.Up;
                    gameObject.SetActive(false);
                }
                
                break;
            default:
                gameObject.SetActive(false);
                break;

        }

        // Velocity follows the current rotation, so after the 180-degree flip the same Speed
        // carries the needle downward.
        rb.velocity = transform.up * Speed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("hitPlayer");
            other.gameObject.GetComponent<IDamageable>().Attacked(gameObject, atk);
            gameObject.SetActive(false);
        }
    }

    private void OnBecameInvisible()
    {
        Debug.Log("invisible");
    }

    private void OnBecameVisible()
    {

    }
}

using UnityEngine;

public class GameManager : MonoBehaviour
{

    public static GameManager instance;
    /// <summary>
    /// Keeps the first instance across scene loads. A duplicate brought in by a later scene is
    /// destroyed.
    /// </summary>
    private void Awake()
    {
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

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

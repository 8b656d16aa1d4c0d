using UnityEngine;

public class GameEndScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey fires on every frame the key is held. Application.Quit has no effect in the
        // editor.
        if (Input.GetKey(KeyCode.Escape) == true)
        {
            Application.Quit();
        }
    }
}

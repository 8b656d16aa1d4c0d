using UnityEngine;

/// <summary>
/// Has no behaviour of its own. Any effect comes from the components on its object or from other
/// scripts.
/// </summary>
public class SoftBlock : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

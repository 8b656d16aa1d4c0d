/*
 * Test input: Q spawns the question effect and E the exclamation effect through the assigned
 * controller, and Q wins when both are pressed in the same frame.
 */
using UnityEngine;

public class TryEffectON : MonoBehaviour
{
    [SerializeField] private SymbolEffectController _sec;


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            _sec.InstantiateQuestionEffect();
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            _sec.InstantiateExclamationEffect();
        }


    }
}

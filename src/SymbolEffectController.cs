/*
 * Spawns a question-mark or exclamation-mark prefab as a child of this object when the matching
 * public method is called.
 */
using UnityEngine;

public class SymbolEffectController : MonoBehaviour
{
    [Header("!?を表示する位置")]
    [SerializeField] private Vector2 _symbol_position;

    [Header("!のprefabオブジェクト")]
    [SerializeField] private GameObject _question_object;

    [Header("!のprefabオブジェクト")]
    [SerializeField] private GameObject _exclamation_object;

    private GameObject _parent_object;
    private Vector3 _instantiate_position;

    public void InstantiateQuestionEffect() //!?をインスタンスしたいところで呼び出す
    {
        // Instantiating with a parent keeps the prefab's own local position under this transform,
        // so the symbol follows the object.
        Instantiate(_question_object, this.transform);
    }

    public void InstantiateExclamationEffect() //!?をインスタンスしたいところで呼び出す
    {
        Instantiate(_exclamation_object, this.transform);
    }
}

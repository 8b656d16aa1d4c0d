/*
 * Keeps a single instance alive across scene loads. OnSystem reports true while any of the road,
 * menu, event or transition flags is set, or while FadeManager is fading.
 */
using UnityEngine;

public class FlagManager : MonoBehaviour
{
    private bool inboss;
    private bool onRoad; 
    private bool onMenu;
    private bool onEvent;
    private bool onSceneTransition;
    private bool onStageTransition;

    public static FlagManager instance;
    /// <summary>
    /// If a copy already exists, a later one destroys itself, so instance keeps pointing at the
    /// first.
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

    public bool OnSystem()
    {
        return (onRoad || onMenu || onEvent || onSceneTransition || onStageTransition || FadeManager.Instance.IsFading());
    }




}

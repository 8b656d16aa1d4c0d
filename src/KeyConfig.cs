/*
 * Holds the key bindings for movement, jump, dash, bullet and sword attacks, action, menu and
 * cancel. Each binding is a KeyCode field that can be edited in the Inspector and read or rebound
 * at run time through a matching public property. Every property passes the value straight through
 * with no checks, so two actions may share one key. Nothing here saves a changed binding.
 */
using UnityEngine;

public class KeyConfig : MonoBehaviour
{
    /// <summary>
    /// Serialized, so the value set in the Inspector is the binding until a setter replaces it. A
    /// field left unassigned holds KeyCode.None.
    /// </summary>
    [SerializeField]
    private KeyCode leftkey;
    public KeyCode LeftKey
    {
        get 
        {
            return leftkey;
        }
        set
        {
            leftkey = value;
        }
    }
    [SerializeField]
    private KeyCode rightkey;
    public KeyCode RightKey
    {
        get
        {
            return rightkey;
        }
        set
        {
            rightkey = value;
        }
    }
    [SerializeField]
    private KeyCode upkey;
    public KeyCode UpKey
    {
        get
        {
            return upkey;
        }
        set
        {
            upkey = value;
        }
    }
    [SerializeField]
    private KeyCode downkey;
    public KeyCode DownKey
    {
        get
        {
            return downkey;
        }
        set
        {
            downkey = value;
        }
    }
    [SerializeField]
    private KeyCode jumpkey;
    public KeyCode JumpKey
    {
        get
        {
            return jumpkey;
        }
        set
        {
            jumpkey = value;
        }
    }
    [SerializeField]
    private KeyCode dashkey;
    public KeyCode DashKey
    {
        get
        {
            return dashkey;
        }
        set
        {
            dashkey = value;
        }
    }
    /// <summary>
    /// The bullet and sword attacks have separate bindings. Nothing here stops them, or any other
    /// pair, from holding the same KeyCode.
    /// </summary>
    [SerializeField]
    private KeyCode bulletattackkey;
    public KeyCode BulletAttackKey
    {
        get
        {
            return bulletattackkey;
        }
        set
        {
            bulletattackkey = value;
        }
    }
    [SerializeField]
    private KeyCode swordattackkey;
    public KeyCode SwordAttackKey
    {
        get
        {
            return swordattackkey;
        }
        set
        {
            swordattackkey = value;
        }
    }
    [SerializeField]
    private KeyCode actionkey;
    public KeyCode ActionKey
    {
        get
        {
            return actionkey;
        }
        set
        {
            actionkey = value;
        }
    }
    [SerializeField]
    private KeyCode menukey;
    public KeyCode MenuKey
    {
        get
        {
            return menukey;
        }
        set
        {
            menukey = value;
        }
    }
    /// <summary>
    /// Like every other binding here, cancel is only stored. Reacting to the key is left to
    /// whatever reads CancelKey.
    /// </summary>
    [SerializeField]
    private KeyCode cancelkey;
    public KeyCode CancelKey
    {
        get
        {
            return cancelkey;
        }
        set
        {
            cancelkey = value;
        }
    }



}

/*
 * Reports whether a collider whose tag is listed in Tag is inside this object's 2D trigger,
 * through polling methods. Enter sets both flags. Stay keeps onarea true but clears enterarea, so
 * EnterArea is true only until the next stay callback. Exit clears both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class OnAreaFlagWithTag : MonoBehaviour
{
    private bool onarea = false;
    private bool enterarea = false;
    GameObject TargetObject;
    /// <summary>
    /// An empty list matches nothing, so every flag stays false.
    /// </summary>
    public List<string> Tag = new List<string>();

    // Start is called before the first frame update
    void Start()
    {
        onarea = false;
        enterarea = false;
    }

    public bool OnArea()
    {
        return onarea;
    }

    public bool OutofArea()
    {
        return !onarea;
    }
    
    public bool EnterArea()
    {
        return enterarea;
    }

    public GameObject FindTargetObject()
    {
        return TargetObject;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        foreach (string value in Tag)
        {
            if (collision.gameObject.tag == value)
            {
                onarea = true;
                enterarea = true;
                TargetObject = collision.gameObject;
            }
        }


    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        foreach (string value in Tag)
        {
            if (collision.gameObject.tag == value)
            {
                onarea = true;
                enterarea = false;
                TargetObject = collision.gameObject;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        foreach (string value in Tag)
        {
            if (collision.gameObject.tag == value)
            {
                onarea = false;
                enterarea = false;
                // The leaving object stays stored, so FindTargetObject still returns it after exit
                // until another match replaces it.
                TargetObject = collision.gameObject;
            }
        }
    }
}

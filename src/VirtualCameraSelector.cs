/*
 * Selects one Cinemachine virtual camera from a list by giving it the selected priority and all
 * the others the unselected one, so the highest-priority camera goes live. One instance is found
 * lazily through Instance, and any other copy destroys its GameObject in Awake. ChangeCamera
 * appends cameras not yet in the list, moving the current index to the new entry, then raises the
 * target after lowering the old one.
 */
using System;
using UnityEngine;
using Cinemachine;

public class VirtualCameraSelector : MonoBehaviour
{
    [SerializeField] CinemachineVirtualCamera[] _virtualCameraList = null;
    [SerializeField] int _unselectedPriority = 0;
    [SerializeField] int _selectedPriority = 10;

    int _currentCameraNum = 0;
    CinemachineVirtualCamera _currentCamera;
    
    //VirtualCameraSelectorのシングルトン
    private static VirtualCameraSelector instance;
    public static VirtualCameraSelector Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (VirtualCameraSelector)FindObjectOfType(typeof(VirtualCameraSelector));

                if (instance == null)
                {
                    Debug.LogError(typeof(VirtualCameraSelector) + "is nothing");
                }
            }

            return instance;
        }
    }

    public void Awake()
    {
        // The selector that Instance finds first wins; any other destroys its whole GameObject,
        // not only this component.
        if (this != VirtualCameraSelector.Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        if (_virtualCameraList == null || _virtualCameraList.Length == 0)
        {
            return;
        }
        for (int i = 0; i < _virtualCameraList.Length; ++i)
        {
            // Example with three cameras and index 0: using the default settings, the priorities
            // become 10, 0, 0.
            _virtualCameraList[i].Priority = (i == _currentCameraNum) ? _selectedPriority : _unselectedPriority;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (_virtualCameraList == null || _virtualCameraList.Length == 0)
        {
            return;
        }
    }

    public int CurrentCameraNum()
    {
        return _currentCameraNum;
    }

    public CinemachineVirtualCamera CurrentCamera()
    {
        return _virtualCameraList[_currentCameraNum];
    }

    public int SearchCameraList(CinemachineVirtualCamera targetCamera)
    {
        for (int i = 0; i < _virtualCameraList.Length; i++)
        {
            if (_virtualCameraList[i] == targetCamera)
            {
                Debug.Log("リスト：" + i + "番");
                return i;
            }
        }
        Debug.Log("リストにはありません");
        return -1;
    }

    public bool AddCameraList(CinemachineVirtualCamera newCamera)
    {
        if (SearchCameraList(newCamera) == -1)
        {
            // Array.Resize copies into a new array one slot longer, so each add costs a full copy;
            // the new camera starts out unselected.
            System.Array.Resize(ref _virtualCameraList, _virtualCameraList.Length + 1);
            _virtualCameraList[_virtualCameraList.Length - 1] = newCamera;
            _virtualCameraList[_virtualCameraList.Length - 1].Priority = _unselectedPriority;
            return true;
        }
        Debug.Log("すでにリストにあります");
        return false;
    }

    public void ChangeCamera(CinemachineVirtualCamera nextCamera)
    {
        // The old camera, if any, is lowered before the new one is raised. If both are the same,
        // the last line raises it back.
        if (_virtualCameraList.Length > 0) { _virtualCameraList[_currentCameraNum].Priority = _unselectedPriority; }
        if (AddCameraList(nextCamera))
        {
            _currentCameraNum = _virtualCameraList.Length - 1;
        }
        else
        {
            // This is reached only when the camera is already listed, so the search returns its
            // index, never -1.
            _currentCameraNum = SearchCameraList(nextCamera);
        }
        nextCamera.Priority = _selectedPriority;
        Debug.Log("ChangeCamera::" + nextCamera);
    }
}

/*
 * Keeps this object at a fixed offset from the camera, capturing that offset once and reapplying
 * it every frame.
 */
using System;

using UnityEngine;

[Serializable]
public class MoveToCameraRunner : MonoBehaviour
{
    private Transform _transform;
    private CameraHandlerRunner _cameraHandler;
    private Vector3 _delta;
    private bool _isInit;

    void Awake()
    {
        this.Init();
    }

    public void Init()
    {
        // The flag makes repeated Init calls harmless, so the offset is captured only once.
        if (!this._isInit)
        {
            this._isInit = true;
            this._cameraHandler = ManagersRunner.GetCamera();
            this._transform = this.transform;
            // Example: object at (0,5,0) and camera at (0,0,-10) give an offset of (0,5,10).
            this._delta = this._transform.position - this._cameraHandler.transform.position;
        }
    }

    private void Update()
    {
        this._transform.position = this._cameraHandler.transform.position + this._delta;
    }
}

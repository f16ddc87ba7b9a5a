/*
 * Shifts this object by a share of the camera's per-frame movement, and that share is set by the
 * object's depth relative to a reference plane, giving a parallax effect.
 */
using System;

using Boo.Lang.Runtime;

using UnityEngine;

[Serializable]
public class ParallaxRunner : MonoBehaviour
{
    public float zeroSurfaceZ;
    private float _factor;
    private float _deltaCameraFactor;
    private Transform _transform;
    private CameraHandlerRunner _cameraHandler;

    public ParallaxRunner()
    {
        this.zeroSurfaceZ = 50f;
        this._factor = 0.03f;
    }

    // Use this for initialization
    private void Start()
    {
        this._cameraHandler = ManagersRunner.GetCamera();
        this._transform = this.transform;
        // Example: z of 60, zeroSurfaceZ of 50 and factor 0.03 give 0.3, so the object follows 30%
        // of the camera's movement.
        this._deltaCameraFactor = (this._transform.position.z - this.zeroSurfaceZ) * this._factor;
    }

    // Update is called once per frame
    private void Update()
    {
        // At a share of 1 or more the object is not moved at all.
        if (this._deltaCameraFactor < 1f)
            this._transform.position = this._transform.position + this._cameraHandler.deltaPosition * this._deltaCameraFactor;
    }
}

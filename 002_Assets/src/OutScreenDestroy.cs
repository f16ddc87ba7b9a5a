/*
 * Destroys its GameObject once it passes the left edge of the ManagersRunner camera's bounds, or
 * goes above or below them, with 10 units of border added to those bounds.
 */
using System;

using Boo.Lang.Runtime;

using UnityEngine;

[Serializable]
public class OutScreenDestroy : MonoBehaviour
{
    private float _borderSize;
    private Transform _trCamera;
    private Transform _transform;
    private Vector3 _cameraSize;

    public OutScreenDestroy()
    {
        this._borderSize = 10f;
    }


    // Use this for initialization
    private void Start()
    {
        this._trCamera = ManagersRunner.GetCamera().transform;

        var cameraBounds = ManagersRunner.GetCamera().cameraBounds;

        // These are half-extents of the bounds grown by the border. A width of 20 gives (20 + 10)
        // / 2 = 15, so the object is destroyed once it is more than 15 units left of the camera
        // centre.
        this._cameraSize = new Vector3(
            (cameraBounds.size.x + this._borderSize),
            (cameraBounds.size.y + this._borderSize),
            (cameraBounds.size.z + this._borderSize))
            /
            2;
        this._transform = this.transform;
    }

    // Update is called once per frame
    private void Update()
    {
        if (this._transform.position.x < this._trCamera.position.x - this._cameraSize.x || this._transform.position.y < this._trCamera.position.y - this._cameraSize.y || this._transform.position.y > this._trCamera.position.y + this._cameraSize.y)
            UnityEngine.Object.DestroyObject(this.gameObject);
    }
}

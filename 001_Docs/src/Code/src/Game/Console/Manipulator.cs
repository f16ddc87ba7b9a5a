/*
 * Turns Unity touch input into GUI-style hit queries for the console. Extern_Update is meant to
 * run once per frame. It caches the followed finger's position for GetManipulatorDelta and records
 * where a press began for click tests. Every eighth call it also sets _guiSync. IsUpManipulator
 * clears that flag on the first release it reports, so at most one release is reported per
 * eight-call cycle. Positions are converted to GUI space by flipping y against Screen.height.
 * IsActiveCodeEnter counts a fixed sequence of single taps in the screen corners.
 */
using UnityEngine;
using System.Collections.Generic;

internal class Manipulator
{
    /// <summary>
    /// Finger followed for position and drag, or -1 when none is followed.
    /// </summary>
    private int _idFinger = -1;
    /// <summary>
    /// Finger whose press start is held in _posClick, or -1 when none is held.
    /// </summary>
    private int _idFingerClick = -1;
	private int _counterForActive;
    private Vector2 _lastPos;
    private bool _hasLastPos;
    private List<int> _fingerCounterForActive;
    private Vector2? _posClick;

    /// <summary>
    /// Counts calls to Extern_Update from 0 to 7 and sets _guiSync on the eighth call.
    /// </summary>
    private int _guiSyncFrame;
    private bool _guiSync;

    public Manipulator()
    {
        _fingerCounterForActive = new List<int>();
    }

    public bool IsContainManipulator(Rect rect)
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Vector2 pos = Input.GetTouch(i).position;
            // Touch positions have their origin at the bottom left, while GUI rects use the top
            // left, so y is mirrored.
            pos.y = Screen.height - pos.y;
            if (rect.Contains(pos)) return true;
        }
        return false;
    }
    public bool IsUpManipulator(Rect rect)
    {
        if (_guiSync)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                // Only a touch that ended or was cancelled this frame counts as a release.
                if (Input.GetTouch(i).phase != TouchPhase.Ended && Input.GetTouch(i).phase != TouchPhase.Canceled) continue;
                Vector2 pos = Input.GetTouch(i).position;
                pos.y = Screen.height - pos.y;
                if (rect.Contains(pos))
                {
                    // The flag is cleared, so any other rect tested before the next re-arm returns
                    // false, even for the same release.
                    _guiSync = false;
                    return true;
                }
            }
        }
        return false;
    }
    public bool IsClickManipulator(Rect rect)
    {
        // _posClick is never cleared on release. A click therefore needs the last recorded press
        // start and the current release to lie inside the same rect.
        if (_posClick != null && rect.Contains(_posClick.Value) && this.IsUpManipulator(rect)) return true;
        return false;
    }
    /// <summary>
    /// Returns how far the followed finger moved since the position cached by the last
    /// Extern_Update. On the first frame of a touch no position is cached, so the delta is zero.
    /// Example: cached (100, 200), now (110, 180) gives (10, 20), because y is negated so that
    /// moving up the screen is positive.
    /// </summary>
    public Vector2 GetManipulatorDelta()
    {
        Vector2? inPos = this.GetManipulatorPosition();
        Vector2 delta;

        if (inPos != null)
        {
            if (_hasLastPos == false) _lastPos = inPos.Value;
            delta = inPos.Value - _lastPos;
            delta.y = -delta.y;
            return delta;
        }

        return Vector2.zero;
    }
    public void Extern_Update()
    {
        // With the counter at 0 through 6 the call only increments it. At 7 the flag is set and
        // the counter restarts, so the flag is re-armed every eighth call.
        if (_guiSyncFrame < 7) _guiSyncFrame++;
        else
        {
            _guiSync = true;
            _guiSyncFrame = 0;
        }
        Vector2? inPos = this.GetManipulatorPosition();
        if (inPos != null) _lastPos = inPos.Value;
        // When no finger is followed, the next delta starts again from zero instead of jumping
        // from a stale position.
        _hasLastPos = inPos != null;

        for (int i = 0; i < Input.touchCount; ++i)
        {
            // Only a touch that begins while no press is held is recorded. The hold ends when that
            // same finger ends or is cancelled.
            if (_idFingerClick == -1)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    _idFingerClick = Input.GetTouch(i).fingerId;
                    Vector2 pos = Input.GetTouch(i).position;
                    pos.y = Screen.height - pos.y;
                    _posClick = pos;
                }
            }
            else
            {
                if (_idFingerClick == Input.GetTouch(i).fingerId)
                {
                    if (Input.GetTouch(i).phase != TouchPhase.Ended && Input.GetTouch(i).phase != TouchPhase.Canceled) continue;
                    _idFingerClick = -1;
                }
            }
        }
    }

    public Vector2? GetManipulatorPosition()
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            // Adopts the first touch that begins while no finger is followed. Other fingers are
            // ignored until this one lifts.
            if (_idFinger == -1)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    _idFinger = Input.GetTouch(i).fingerId;
                }
            }
            if (_idFinger == Input.GetTouch(i).fingerId)
            {
                // On release the finger is dropped and the loop carries on, so a touch that begins
                // later in the same frame's list can be adopted. Null is returned when nothing is
                // followed.
                if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                {
                    _idFinger = -1;
                    _hasLastPos = false;
                }
                else
                {
                    Vector2 pos = Input.GetTouch(i).position;
                    pos.y = Screen.height - pos.y;
                    return pos;
                }
            }
        }
        return null;
    }
    public void ResetActiveCodeEnter()
    {
        _counterForActive = 0;
        _fingerCounterForActive.Clear();
    }
    /// <summary>
    /// Counts seven single-finger taps, each in a screen corner, in this order: bottom-left,
    /// bottom-right, top-left, top-right, top-left, bottom-right, top-right. These are raw touch
    /// coordinates, so y grows upward. A tap in the wrong place resets the count to 0 and is not
    /// itself counted as a first step. After seven taps the method keeps returning true until
    /// ResetActiveCodeEnter, because no case handles a count of 7.
    /// </summary>
    public bool IsActiveCodeEnter()
    {
        if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
        {
            // The corner zone is a fifth of the smaller screen side, using integer division. For
            // example, 1920×1080 gives 216 px.
            int screenMinSize = Mathf.Min(Screen.width, Screen.height) / 5;
            Vector2 pos = Input.touches[0].position;
            switch (_counterForActive)
            {
                case 0:
                    if (pos.x < screenMinSize && pos.y < screenMinSize)
                    {
                        _counterForActive++;
                    }
                    else
                    {
                        _counterForActive = 0;
                    }
                    break;
                case 1:
                    if (pos.x > Screen.width - screenMinSize && pos.y < screenMinSize)
                    {
                        _counterForActive++;
                    }
                    else
                    {
                        _counterForActive = 0;
                    }
                    break;
                case 2:
                    if (pos.x < screenMinSize && pos.y > Screen.height - screenMinSize)
                    {
                        _counterForActive++;
                    }
                    else
                    {
                        _counterForActive = 0;
                    }
                    break;
                case 3:
                    if (pos.x > Screen.width - screenMinSize && pos.y > Screen.height - screenMinSize)
                    {
                        _counterForActive++;
                    }
                    else
                    {
                        _counterForActive = 0;
                    }
                    break;
                case 4:
                    if (pos.x < screenMinSize && pos.y > Screen.height - screenMinSize)
                    {
                        _counterForActive++;
                    }
                    else
                    {
                        _counterForActive = 0;
                    }
                    break;
                case 5:
                    if (pos.x > Screen.width - screenMinSize && pos.y < screenMinSize)
                    {
                        _counterForActive++;
                    }
                    else
                    {
                        _counterForActive = 0;
                    }
                    break;
                case 6:
                    if (pos.x > Screen.width - screenMinSize && pos.y > Screen.height - screenMinSize)
                    {
                        _counterForActive++;
                    }
                    else
                    {
                        _counterForActive = 0;
                    }
                    break;
            }
        }
        return _counterForActive >= 7;
    }
}

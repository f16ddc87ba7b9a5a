/*
 * Fades between child locations so that only the chosen one stays visible. SetActiveLocation
 * switches the new child on and queues a fade-in for it and a fade-out for the previous one in a
 * shared list. Update advances each queued entry by speedChangeAnimation per second, sends the
 * resulting alpha through an OnSetAlpha message, and switches a location off when its fade-out
 * ends. Awake must run first so that the location array exists.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class LocationSwitchRunner : MonoBehaviour
{
    public float speedChangeAnimation = 1f;

    private int _index = -1;
    private int _lastIndex = -1;

    private List<AnimDetail> _anims = new List<AnimDetail>();

    GameObject[] _locations;

    public void SetActiveLocation(int index)
    {
        if (this._index != index)
        {
            this._lastIndex = this._index;
            this._index = index;

            this._locations[this._index].SetActive(true);
            // Dropping any pending fade-out for this index stops Update from switching off the
            // location that was just switched back on.
            this._anims.RemoveAll(anim => anim.index == this._index);
            // On the first call there is no previous location, so the entry starts at t = 1 and
            // shows at full alpha on the next frame instead of fading in.
            this._PlayAnim(this._index, true, this._lastIndex == -1 ? false : true);
            if (this._lastIndex != -1)
                this._PlayAnim(this._lastIndex, false, true);
        }
    }

    public int GetLocationCount()
    {
        return this._locations.Length;
    }

    private void Awake()
    {
        this._locations = new GameObject[this.transform.childCount];
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this._locations[i] = this.transform.FindChild("Location_" + i).gameObject;
        }
    }

    private void _PlayAnim(int index, bool isReverse, bool anim)
    {
        this._anims.Add(new AnimDetail(index, anim ? 0 : 1, isReverse));
    }

    // Update is called once per frame
    private void Update()
    {
        for (int i = 0; i < this._anims.Count; i++)
        {
            var anim = this._anims[i];

            anim.t += this.speedChangeAnimation * Time.deltaTime;
            this.SetAlpha(anim.index, !anim.isReverse ? 1 - anim.t : anim.t);

            if (anim.t >= 1)
            {
                if (!anim.isReverse)
                    this._locations[anim.index].SetActive(false);

                // The i-- keeps the loop on the element that slid into the removed slot.
                this._anims.RemoveAt(i--);
            }
        }
    }

    private void SetAlpha(int group, float alpha)
    {
        this.SendMessage("OnSetAlpha", new object[] { group, Mathf.Clamp01(alpha) });
    }

    [Serializable]
    private class AnimDetail
    {
        public int index;
        public float t;
        public bool isReverse;

        public AnimDetail(int index, float t, bool isReverse)
        {
            this.index = index;
            this.t = t;
            this.isReverse = isReverse;
        }
    }
}

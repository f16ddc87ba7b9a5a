using System;

using UnityEngine;

/// <summary>
/// Receives LocationSwitchRunner's OnSetAlpha(new object[] { group, alpha }) on the same object and
/// fades the renderers of the child "Location_" + group.
/// </summary>
[Serializable]
public class LocationAlphaRunner : MonoBehaviour
{
    private void OnSetAlpha(object[] args)
    {
        var group = (int)args[0];
        var alpha = (float)args[1];

        var location = this.transform.FindChild("Location_" + group);
        if (location == null)
            return;

        foreach (var r in location.GetComponentsInChildren<Renderer>(true))
        {
            var color = r.material.color;
            color.a = alpha;
            r.material.color = color;
        }
    }
}

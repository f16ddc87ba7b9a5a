/*
 * Describes one generated piece. The piece spans `width` to the right of its position and has a
 * height and a vertical placement option. Its box and baseline are drawn as gizmos when flagged,
 * or in the editor while not playing.
 */
using UnityEngine;
using System;

[Serializable]
public class GenerationObjectRunner : MonoBehaviour 
{
  [Serializable]
  public enum PlaceOption
  {
    NONE = 0,
    UP = 1,
    DOWN = 2,
    /// <summary>
    /// GenerationUnionRunner parents UP_DOWN pieces under the same Down anchor as DOWN pieces.
    /// </summary>
    UP_DOWN = 3
  }

  public float width = 10;
  public float height = 10;

  public PlaceOption placeOption;

  public bool isDrawGizmo = false;

  public virtual Vector3 position
  {
    get { return transform.position; }
  }
  public virtual GameObject prefab
  {
    get { return gameObject; }
  }
  public virtual Vector3 width3
  {
    get { return new Vector3(width, 0, 0); }
  }

  private void OnDrawGizmos()
  {
    if (isDrawGizmo || (Application.isEditor == true && Application.isPlaying == false))
    {
      Gizmos.color = Color.yellow;
      Gizmos.DrawWireCube(position + width3 / 2, new Vector3(width, height, 0));

      Gizmos.color = Color.red;
      Gizmos.DrawLine(position, position + new Vector3(width, 0, 0));
    }
  }
}

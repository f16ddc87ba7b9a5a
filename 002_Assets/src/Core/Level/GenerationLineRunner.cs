/*
 * Keeps an endless horizontal strip of generated pieces around the camera. The list's first entry
 * is the rightmost piece and its last entry is the leftmost. Each Update adds at most one piece
 * past the right camera edge and removes at most one that has left past the left edge. An empty
 * list is seeded at the camera's left edge through the `first` getter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Generation line.
/// </summary>
[Serializable]
public class GenerationLineRunner : MonoBehaviour 
{
  public GameObject generationUnion;
  public float border = 5.0f;

  LinkedList<GenerationObjectRunner> _genObjects = new LinkedList<GenerationObjectRunner>();

  void Update () 
  {
    // Creating runs first because `first` seeds an empty list, so `last` is never read on an empty
    // list.
    _CreateFirst();
    _RemoveLast();
  }

  private void _CreateFirst()
  {
    // Example: first piece at x 20, camera max x 18, border 5. Since 20 < 23, a new piece is
    // placed at 20 plus the first piece's width. The prefab must carry a GenerationObjectRunner.
    if (first.position.x < cameraBounds.max.x + border)
    {

      _genObjects.AddFirst(_Create(generationUnion, first.position + first.width3).GetComponent<GenerationObjectRunner>());

    }
  }

  private void _RemoveLast()
  {
    // A piece is removed once its right end is past the left edge minus the border. With min x 0,
    // border 5 and width 10, that happens when x < -15.
    if (last.position.x < cameraBounds.min.x - border - last.width)
    {
      
      // _Remove reads `last`, so the object is destroyed before its list entry is removed.
      this._Remove();

      _genObjects.RemoveLast();

    }
  }

  private GameObject _Create(GameObject prefab, Vector3 position)
  {
    GameObject obj = Instantiate(prefab, position, Quaternion.identity) as GameObject;
    obj.transform.parent = transform;
    return obj;
  }

  private void _Remove()
  {
    DestroyObject(last.gameObject);
  }

  void OnDisable()
  {
    while (!isEmpty)
    {
      this._Remove();
      _genObjects.RemoveLast();
    }
  }

  void _AddBeginObject()
  {
    // Seeds the strip at the camera's left edge, using the line's own y and z.
    _genObjects.AddFirst(this._Create(generationUnion, new Vector3(cameraBounds.min.x, transform.position.y, transform.position.z)).GetComponent<GenerationObjectRunner>());
  }

  public virtual GenerationObjectRunner first
  {
    get 
    {
      if (isEmpty) this._AddBeginObject();
      return _genObjects.First.Value; 
    }
  }
  public virtual GenerationObjectRunner last
  {
    get { return _genObjects.Last.Value; }
  }
  public virtual bool isEmpty
  {
    get { return _genObjects.Count == 0; }
  }
  public virtual Bounds cameraBounds
  {
    get { return ManagersRunner.GetCamera().cameraBounds; }
  }
}

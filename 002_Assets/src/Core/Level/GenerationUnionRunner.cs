/*
 * Builds one column of generated objects and sizes it for the strip. Awake moves the Up and Down
 * child anchors to the top and bottom of the camera bounds. It then places a first object chosen
 * from any candidate. If that object sits up, a down object that fits the leftover screen height
 * is added, and the reverse for a down object. The column width becomes the wider of the two.
 * Subclasses change the choice and post-process each placed object through the virtual hooks.
 */
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// Generation union.
/// </summary>
[Serializable]
public class GenerationUnionRunner : MonoBehaviour
{
  public GenerationObjectRunner[] objects;

  Transform _upPoint;
  Transform _downPoint;
  Transform _nonePoint;

  /// <summary>
  /// This is the GenerationObjectRunner on the same object. _Init overwrites its width so the strip
  /// spaces columns correctly.
  /// </summary>
  GenerationObjectRunner _generationObjectRunner;

  GenerationObjectRunner _firstGenObject;
  GenerationObjectRunner _secondGenObject;

  // экранная высота
  float _screenHeight;

  /// <summary>
  /// Makes _Init do its set-up only once.
  /// </summary>
  bool _isInit;

  public virtual float size
  {
    get { return _generationObjectRunner.width; }
  }

  protected virtual GenerationObjectRunner GetPrefab(GenerationObjectRunner.PlaceOption option, float heightMax)
  {
    GenerationObjectRunner[] candidats;

    // NONE returns every object regardless of option or height. Other options keep matching
    // objects no taller than heightMax. The integer Random.Range excludes its upper bound, so any
    // index can be picked. No candidates gives null.
    if (option != GenerationObjectRunner.PlaceOption.NONE)
      candidats = objects.Where(x => x.placeOption == option && x.height <= heightMax).ToArray();
    else
      candidats = objects;

    if (candidats.Length > 0)
      return candidats[UnityEngine.Random.Range(0, candidats.Length)];
    else
      return null;
  }

  // вызывается после создания нового объекта, для его изменения 
  protected virtual void OnPostCreateObject(GenerationObjectRunner genObject)
  {

  }
  protected virtual void Awake()
  {
    _generationObjectRunner = GetComponent<GenerationObjectRunner>();

    _upPoint = transform.Find("Up");
    _downPoint = transform.Find("Down");
    _nonePoint = transform.Find("None");

    this._Init();
  }

  protected virtual void _Init()
  {
    if (!_isInit)
    {
      _isInit = true;

      Bounds cameraBounds = ManagersRunner.GetCamera().cameraBounds;

      _screenHeight = cameraBounds.size.y;

      if(_downPoint != null)
      {
        Vector3 wp = _downPoint.position;
        // Only y is changed, so the anchors keep their x and z.
        wp.y = cameraBounds.min.y ;
        _downPoint.position = wp;
      }

      if (_upPoint != null)
      {
        Vector3 wp = _upPoint.position;
        wp.y = cameraBounds.max.y;
        _upPoint.position = wp;
      }

      // NONE with no height limit lets any object be the first.
      _firstGenObject = PutObject(this.GetPrefab(GenerationObjectRunner.PlaceOption.NONE, float.MaxValue));

      if (_firstGenObject != null)
      {
        // рассчитывается доступное место для помещения второго, от верха экрана до верхней точки первого
        float size = _screenHeight - _firstGenObject.height;

        GenerationObjectRunner.PlaceOption option = _firstGenObject.placeOption;
        // A first object that is UP_DOWN or NONE gets no second object.
        if (option == GenerationObjectRunner.PlaceOption.UP)
          _secondGenObject = PutObject(this.GetPrefab(GenerationObjectRunner.PlaceOption.DOWN, size));
        else if (option == GenerationObjectRunner.PlaceOption.DOWN)
          _secondGenObject = PutObject(this.GetPrefab(GenerationObjectRunner.PlaceOption.UP, size));
      }
      // A missing object counts as width 0, so widths of 8 and 12 give 12.
      _generationObjectRunner.width = Mathf.Max(this.GetWidth(_firstGenObject), this.GetWidth(_secondGenObject));
      _generationObjectRunner.isDrawGizmo = true;
    }
  }

  private GenerationObjectRunner PutObject(GenerationObjectRunner prefabGenObject)
  {
    if (prefabGenObject != null)
    {
      GameObject obj = Instantiate(prefabGenObject.prefab, Vector3.zero, Quaternion.identity) as GameObject;

      GenerationObjectRunner.PlaceOption option = prefabGenObject.placeOption;

      // The anchor matching the option must exist as a child. Any value outside the four options
      // throws.
      if (option == GenerationObjectRunner.PlaceOption.UP)
        obj.transform.parent = _upPoint.transform;
      else if (option == GenerationObjectRunner.PlaceOption.UP_DOWN || option == GenerationObjectRunner.PlaceOption.DOWN)
        obj.transform.parent = _downPoint.transform;
      else if (option == GenerationObjectRunner.PlaceOption.NONE)
        obj.transform.parent = _nonePoint.transform;
      else throw new Exception("Unknow type");


      // A zero local position puts the object exactly on its anchor.
      obj.transform.localPosition = Vector3.zero;

      GenerationObjectRunner genObject = obj.GetComponent<GenerationObjectRunner>();
      // The prefab must carry a GenerationObjectRunner. The hook runs before the object is
      // returned to _Init.
      this.OnPostCreateObject(genObject);
      return genObject;
    }
    else return null;
  }

  private float GetWidth(GenerationObjectRunner genObj)
  {
    if (genObj != null)
      return genObj.width;
    else
      return 0;
  }
}

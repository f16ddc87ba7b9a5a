/*
 * Ground column. It places the object at index `choose` instead of a random one, and an index out
 * of range places nothing. OnUserData sets that index from text.
 */
using UnityEngine;
using System;

/// <summary>
/// Generation union ground.
/// </summary>
[Serializable]
public class GenerationUnionGroundRunner : GenerationUnionRunner
{
  public int choose;
  protected override GenerationObjectRunner GetPrefab(GenerationObjectRunner.PlaceOption option, float heightMax)
  {
    if (choose >= 0 && choose < objects.Length) return objects[choose];
    else return null;
  }
  protected virtual void OnUserData(string data)
  {
    // int.Parse throws when the text is not an integer.
    choose = int.Parse(data);
    _Init();
  }
}

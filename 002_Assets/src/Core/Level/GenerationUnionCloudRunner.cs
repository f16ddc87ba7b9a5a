/*
 * Cloud column. After the base set-up it moves itself by a random y and z offset, and it scales
 * every placed object uniformly by a random factor between scaleMin and scaleMax.
 */
using UnityEngine;
using System;

[Serializable]
public class GenerationUnionCloudRunner : GenerationUnionRunner
{
  public float scaleMin;
  public float scaleMax;
  public float yDeltaMin;
  public float yDeltaMax;
  public float zDeltaMin;
  public float zDeltaMax;

  protected override void Awake()
  {
    base.Awake();

    // The offset moves the whole union after base.Awake has pinned the Up and Down anchors to the
    // camera edges, so those anchors move with it.
    transform.localPosition = transform.localPosition + new Vector3(0, UnityEngine.Random.Range(yDeltaMin, yDeltaMax), UnityEngine.Random.Range(zDeltaMin, zDeltaMax));
  }

  protected override void OnPostCreateObject(GenerationObjectRunner genObject)
  {
    genObject.transform.localScale = Vector3.one * UnityEngine.Random.Range(scaleMin, scaleMax);
  }
}

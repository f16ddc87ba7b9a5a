/*
 * Tracks the colliders currently touching this object through both collision and trigger
 * callbacks, ignoring any under the same root transform. isContact first drops entries that were
 * destroyed, disabled or deactivated, then reports whether any remain; disabling the component
 * clears the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Считает касания коллайдера этого объекта (столкновения и триггеры) с чужими объектами.
/// FoxHandlerRunner собирает их с дочерних объектов зверя.
/// </summary>
[Serializable]
[AddComponentMenu("Black Fox/Game/Counter Collision")]
public class CounterCollision : MonoBehaviour
{
  private List<Collider> _contacts = new List<Collider>();

  public bool isContact
  {
    get
    {
      _contacts.RemoveAll(c => c == null || !c.enabled || !c.gameObject.activeInHierarchy);
      return _contacts.Count > 0;
    }
  }

  public void OnCollisionEnter(Collision collision) { _Add(collision.collider); }
  public void OnCollisionExit(Collision collision) { _contacts.Remove(collision.collider); }
  public void OnTriggerEnter(Collider other) { _Add(other); }
  public void OnTriggerExit(Collider other) { _contacts.Remove(other); }
  public void OnDisable() { _contacts.Clear(); }

  private void _Add(Collider other)
  {
    // A collider that both collides and triggers is counted only once.
    if (other == null || other.transform.root == transform.root || _contacts.Contains(other)) return;
    _contacts.Add(other);
  }
}

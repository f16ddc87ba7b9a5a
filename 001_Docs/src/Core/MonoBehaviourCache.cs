/*
 * Wraps the built-in component accessors of the behaviour so that each one is fetched from the
 * base class once and then returned from a private field. GetComponent<T> does the same for any
 * component type, using a list of components already found. A field is fetched again only while it
 * compares equal to null, and Unity's == treats destroyed objects as null, so a destroyed
 * component is looked up again on the next access.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class MonoBehaviourCache : MonoBehaviourSplit {
	
	Transform _transform;
	Rigidbody _rigidbody;
	GameObject _gameObject;
	Collider _collider;
	AudioSource _audio;
	Camera _camera;
	Renderer _renderer;
	Animation _animation;
	
	List<Component> _componentCache = new List<Component>();
	
	public new Transform transform {
		get {
			if(_transform == null) {
				_transform = base.transform;
			}
			return _transform;
		}
	}
	
	public new GameObject gameObject {
		get {
			if(_gameObject == null) {
				_gameObject = base.gameObject;
			}
			return _gameObject;
		}
	}
	
	public new Rigidbody rigidbody {
		get {
			if(_rigidbody == null) {
				_rigidbody = base.rigidbody;
			}
			return _rigidbody;
		}
	}
	
	public new Collider collider {
		get {
			if(_collider == null) {
				_collider = base.collider;
			}
			return _collider;
		}
	}
	
	public new AudioSource audio {
		get {
			if(_audio == null) {
				_audio = base.audio;
			}
			return _audio;
		}
	}
	
	public new Camera camera {
		get {
			if(_camera == null) {
				_camera = base.camera;
			}
			return _camera;
		}
	}
	
	public new Renderer renderer {
		get {
			if(_renderer == null) {
				_renderer = base.renderer;
			}
			return _renderer;
		}
	}
	
	public new Animation animation {
		get {
			if(_animation == null) {
				_animation = base.animation;
			}
			return _animation;
		}
	}
	
	public bool isDestroy {
		get {
			// Reads base.gameObject directly rather than the cached field.
			return base.gameObject == null;
		}
	}

	/// <summary>
	/// Searches the cache with IsInstanceOfType, so a request for a base type such as Collider can
	/// return any cached subclass instance. A component that is not found is never cached, so a
	/// missing type is looked up again on every call.
	/// </summary>
	public new T GetComponent<T>() where T : Component {
		System.Type type = typeof(T);
		for(int i = 0;i < _componentCache.Count; i++) {
			if(type.IsInstanceOfType(_componentCache[i])) {
				return (T)_componentCache[i];
			}
		}
		Component component = base.GetComponent<T>();
		if(component != null) {
			_componentCache.Add(component);
		}
		return base.GetComponent<T>();
	}
}

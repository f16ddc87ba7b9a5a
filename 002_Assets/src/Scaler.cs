/*
 * Bakes the transform's x and y scale into the PackedSprite's size at startup, then resets the
 * scale to one; a BoxCollider, if present, gets the new width and height.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Acme Games/Game/Scaler")]
public class Scaler : MonoBehaviour
{
	private Vector2 scale;
	private Vector2 originalSize;
	private Transform thisTransform;
	private Collider thisCollider;
	private PackedSprite thisSprite;

	public virtual void Awake()
	{
		thisTransform = transform;
		thisCollider = collider;
		thisSprite = GetComponent<PackedSprite>();
		// Read before the reset below; for example, scale (2, 3) on a 10 by 10 sprite gives a 20
		// by 30 sprite.
		scale = new Vector2(thisTransform.localScale.x, thisTransform.localScale.y);
		originalSize = new Vector2(thisSprite.width, thisSprite.height);
		thisSprite.SetSize(originalSize.x * scale.x, originalSize.y * scale.y);
		thisTransform.localScale = new Vector3(1f, 1f, 1f);
		// Only a collider of exactly BoxCollider type is resized, and its z size is kept.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(thisCollider), typeof(BoxCollider)))
		{
			float spriteWidth = thisSprite.width;
			Vector3 vector = (thisCollider as BoxCollider).size;
			vector.x = spriteWidth;
			(thisCollider as BoxCollider).size = vector;
			float spriteHeight = thisSprite.height;
			vector = (thisCollider as BoxCollider).size;
			vector.y = spriteHeight;
			(thisCollider as BoxCollider).size = vector;
		}
	}
}

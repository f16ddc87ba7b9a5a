// Stand-in for SpriteRoot (SpriteManager 2 / EZ GUI, not available here): a sprite's size and offset from its
// transform (the art is missing, so nothing is drawn; width/height are whatever the Inspector or SetSize gave).
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Vector3 offset = Vector3.zero;

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void SetOffset(Vector3 o)
	{
		offset = o;
	}
}

/*
 * On start, drops the object straight down up to 10 units onto the hit point of a collider named
 * Ground0, or leaves it in place.
 */
using UnityEngine;

public class EffectAnchorBottom : MonoBehaviour
{
	public virtual void Start()
	{
		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.down, 10f);
		foreach (RaycastHit2D hit in hits)
		{
			if (hit.collider.name == "Ground0")
			{
				transform.position = hit.point;
			}
		}
	}
}

/*
 * Detaches any colliding object tagged "kunai" from its parent.
 */
using UnityEngine;

public class ThanhChan : MonoBehaviour {

	private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "kunai")
        {
            coll.gameObject.transform.SetParent(null);
        }
    }
}

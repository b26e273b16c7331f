/*
 * Spawns the EffeceNo effect from the Effect pool at its position and despawns itself into
 * poolboss when touching ground or Player.
 */
using UnityEngine;
using PathologicalGames;

public class BanLua : MonoBehaviour {
	public GameObject EffeceNo;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "ground" || other.tag == "Player")
        {
            PoolManager.Pools["Effect"].Spawn(EffeceNo, transform.position, Quaternion.identity);
            PoolManager.Pools["poolboss"].Despawn(this.transform);
        }
    }
}

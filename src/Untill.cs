/*
 * Moves this object along its right axis every frame and reacts to triggers by tag. An "enemy" is
 * despawned to its pool, a pooled effect spawns at its spot under the map, and PlayerController's
 * kill count, quest and win check advance; "checkin" despawns this object.
 */
using UnityEngine;
using PathologicalGames;

public class Untill : MonoBehaviour
{
    public float speed;
	// Update is called once per frame
	void Update ()
    {
        // Translate works in local space by default, so "right" follows this object's rotation,
        // and deltaTime makes speed a per-second rate.
        transform.Translate(Vector3.right * Time.deltaTime * speed);
	}
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "enemy")
        {
            PoolManager.Pools["enemy"].Despawn(other.transform);
            Transform EffectMauEnemies = PoolManager.Pools["Effect"].Spawn(PlayerController.Instance.EffectMauEnemy, other.transform.position, Quaternion.identity);
            EffectMauEnemies.transform.SetParent(PlayerController.Instance.Map);
            PlayerController.Instance.QuestKillEnemy();
            PlayerController.Instance.countKill += 1;
            PlayerController.Instance.txtCountKill.text = PlayerController.Instance.countKill.ToString();
            PlayerController.Instance.CheckWin();
        }
        if (other.tag == "kunai")
        {   
            PoolManager.Pools["enemy"].Despawn(other.transform);
        }else
        {
            if (other.tag == "checkin")
            {
                PoolManager.Pools["vukhi"].Despawn(transform);
            }
        }
        
    }
}

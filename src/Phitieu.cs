/*
 * Projectile that moves along its own right axis at speed units per second. When it hits an
 * enemy-tagged collider it leaves a pooled hit effect under Map and returns itself and the enemy
 * to their pools. It then records the kill in the player's quest and on-screen counters before
 * running CheckWin.
 */
using PathologicalGames;
using UnityEngine;

public class Phitieu : MonoBehaviour
{
    public float speed;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.right * Time.deltaTime * speed);
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "enemy")
        {
            Transform efEnemy = PoolManager.Pools["Effect"].Spawn(PlayerController.Instance.EffectMauEnemy,
                other.transform.position, Quaternion.identity);
            efEnemy.transform.SetParent(PlayerController.Instance.Map);
            PoolManager.Pools["vukhi"].Despawn(transform);
            PoolManager.Pools["enemy"].Despawn(other.transform);
            PlayerController.Instance.QuestKillEnemy();
            PlayerController.Instance.countKill++;
            PlayerController.Instance.txtCountKill.text = PlayerController.Instance.countKill.ToString();
            PlayerController.Instance.CheckWin();
        }
    }
}

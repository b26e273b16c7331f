/*
 * A pooled projectile. On each enable it aims at a point offset (5.5, 2) from the player, rotates
 * to face that point, flies toward it at speed 10, and despawns after 3 seconds.
 */
using PathologicalGames;
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public Transform BulletTransform;
    public int Speed;
    Vector3 Direct;

    private void OnEnable()
    {
        Vector3 player = (Vector2)PlayerController.Instance.posplayer + new Vector2(5.5f, 2);
        BulletTransform.eulerAngles = new Vector3(0, 0, CallAngle(player));
        Direct = new Vector2(player.x - BulletTransform.position.x, player.y - BulletTransform.position.y).normalized;
        GetComponent<Rigidbody2D>().velocity = Direct * 10;
        Invoke("DestroyObj", 3f);
    }

    float CallAngle(Vector3 player)
    {
        return Mathf.Atan2(player.y - transform.position.y, player.x - transform.position.x) * Mathf.Rad2Deg;
    }

    void DestroyObj()
    {
        // The check skips the despawn if the object was already deactivated before the 3 seconds
        // passed.
        if (gameObject.activeInHierarchy)
            PoolManager.Pools["enemy"].Despawn(transform);
    }
}

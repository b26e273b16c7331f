/*
 * Pooled sprite that faces the player and eases toward a target point chosen again every four
 * seconds. When it touches the player it returns to the boss pool and spawns an effect at its
 * position. OnEnable resets its state each time the pool re-enables it.
 */
using UnityEngine;
using PathologicalGames;
public class LinhHon : MonoBehaviour {
    public float speed;
    SpriteRenderer sprite;
    Vector3 post;
    private Animator _ani;
    public GameObject EffectLinhHon;
    private void OnEnable()
    {
        if (sprite == null)
        {
            sprite = GetComponent<SpriteRenderer>();
        }
        if(_ani==null)
        {
            _ani = GetComponent<Animator>();
        }
        CancelInvoke();
        // CancelInvoke stops repeats from stacking when the pool re-enables the object, and the
        // zero delay sets a target right away.
        InvokeRepeating("DapDenh", 0, 4);
        _ani.Play("FadeCreat");
    }
    void Update()
    {
        if(MainBossPlayer.Ins.pos_Player.x>transform.position.x)
        {
            sprite.flipX = true;
        }
        else
        {
            sprite.flipX = false;
        }
        // Moves a fraction speed*deltaTime of the remaining distance each frame, so movement slows
        // as it nears the target.
        transform.position = Vector3.Lerp(transform.position, post, speed*Time.deltaTime);
    }
    void DapDenh()
    {
        // The int overload returns 0 or 1, so the target is either the world origin or the
        // player's position.
        float rd = Random.Range(0, 2);
        post = MainBossPlayer.Ins.pos_Player * rd;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag=="Player")
        {
            PoolManager.Pools[PrefapPool.poolBoss].Despawn(transform);
            PoolManager.Pools["Effect"].Spawn(EffectLinhHon, transform.position, Quaternion.identity);
        }
    }
}

/*
 * Pooled trap that stays in place with zero gravity until a checkin trigger sets gravity scale 5
 * and lets Update pick attack when the trap is less than 5 units right of the player's x, and idle
 * otherwise. Unless _baove_bool is set, player contact replays the hit effects and calls
 * XuLyMau(-0.2f). A checkout trigger despawns it to the enemy pool.
 */
using Spine.Unity;
using UnityEngine;
using PathologicalGames;

public class EnemyTrap : ItemBase
{
    Rigidbody2D _rigidbody2D;
    SkeletonAnimation skeAni;
    [SpineAnimation] public string attack;
    [SpineAnimation] public string idle;
    bool checkin = false;
    private void OnEnable()
    {
        checkin = false;
        skeAni = GetComponent<SkeletonAnimation>();
        skeAni.AnimationName = idle;
        _rigidbody2D = GetComponent<Rigidbody2D>();
        // Zero gravity holds it where it spawned until the checkin trigger arrives.
        _rigidbody2D.gravityScale = 0;
    }

    void Update()
    {
        if (checkin == false) return;
        // A player past the trap gives a negative distance, which also selects attack.
        float dist = transform.position.x - PlayerController.Instance.posplayer.x;
        if (dist < 5)
        {
            skeAni.AnimationName = attack;
        }
        else
        {
            skeAni.AnimationName = idle;
        }
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (!PlayerController.Instance._baove_bool)
            {
                PlayerController.Instance.EffectMatmau.SetActive(false);
                PlayerController.Instance.EffectMatmau.SetActive(true);
                // The int overload never returns 2, so r picks ImageMatmau[0] or [1].
                int r = Random.Range(0, 2);
                switch (r)
                {
                    case 0:
                        PlayerController.Instance.ImageMatmau[0].SetActive(false);
                        PlayerController.Instance.ImageMatmau[0].SetActive(true);
                        break;
                    case 1:
                        PlayerController.Instance.ImageMatmau[1].SetActive(false);
                        PlayerController.Instance.ImageMatmau[1].SetActive(true);
                        break;
                }

                PlayerController.Instance.XuLyMau(-0.2f);
            }
        }
        else if (other.tag == "checkin")
        {
            _rigidbody2D.gravityScale = 5;
            checkin = true;
        }
        else if (other.tag == "checkout")
        {
            PoolManager.Pools["enemy"].Despawn(transform);
            checkin = false;
        }
    }
}

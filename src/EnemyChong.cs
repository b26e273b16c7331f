/*
 * Pooled hazard that hangs with zero gravity until a checkin trigger gives it gravity scale 5 and
 * turns on Update, which plays attack within 5 units of the player's x and idle otherwise.
 * Touching the player replays the hit effects and calls XuLyMau(-0.15f) unless _baove_bool is set.
 * A checkout trigger returns it to the enemy pool.
 */
using PathologicalGames;
using Spine.Unity;
using UnityEngine;

public class EnemyChong : ItemBase
{
    Rigidbody2D _rigidbody2D;
    SkeletonAnimation skeAni;
    [SpineAnimation] public string attack;
    [SpineAnimation] public string idle;
    bool checkin = false;

    private void OnEnable()
    {
        // Cleared on each enable because a pooled instance keeps its fields.
        checkin = false;
        skeAni = GetComponent<SkeletonAnimation>();
        skeAni.AnimationName = idle;
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _rigidbody2D.gravityScale = 0;
    }

    void Update()
    {
        if (checkin == false) return;
        // Positive while the enemy is right of the player; any value under 5, negatives included,
        // means attack. Enemy at x 12 and player at x 8 give 4, so attack plays.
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

                PlayerController.Instance.XuLyMau(-0.15f);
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

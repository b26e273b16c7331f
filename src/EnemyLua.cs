/*
 * Pooled hazard that holds still with zero gravity until a checkin trigger sets gravity scale 5
 * and starts player detection. Detection switches on the Plasma child once the player's layer
 * overlaps a 3.5 radius circle two units left of and one unit above it. Player contact costs 0.2
 * through XuLyMau unless _baove_bool is set, and a checkout trigger despawns it to the enemy pool.
 */
using PathologicalGames;
using UnityEngine;

public class EnemyLua : ItemBase
{
    Rigidbody2D _rigidbody2D;
    public GameObject Plasma;
    bool checkin = false;

    private void OnEnable()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _rigidbody2D.gravityScale = 0;
        checkin = false;
        // In this class Plasma is only switched on in Update, so this is what turns it off again
        // for a reused instance.
        Plasma.SetActive(false);
    }

    private void Update()
    {
        if (checkin == true)
        {
            RaycastHit2D target = Physics2D.CircleCast(transform.position + new Vector3(-2, 1, 0), 3.5f, Vector2.zero, 0,
                PlayerController.Instance.PLayerMask);
            if (target.collider != null)
            {
                Plasma.SetActive(true);
            }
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

                // 0.2 comes off _mau; with the default _maxMau of 1 that is a fifth of the bar.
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

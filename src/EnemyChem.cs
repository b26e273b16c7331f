/*
 * Spine-animated enemy that loops its stand animation and, once the inherited checkin flag is
 * true, plays its one-shot attack whenever the player's layer overlaps a circle near it. Each
 * detection starts CheckChem, which waits 0.2 seconds and tests a smaller circle. The first
 * confirmed overlap after an enable latches _chem_bool, and only that check can call
 * XuLyMau(-0.25f), which is skipped while _baove_bool is set.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class EnemyChem : Enemy
{
    SkeletonAnimation skeAni;
    [SpineAnimation] public string attack;
    [SpineAnimation] public string stand;

    public override void OnEnable()
    {
        skeAni = GetComponent<SkeletonAnimation>();
        _chem_bool = false;
        skeAni.loop = true;
        skeAni.AnimationName = stand;
        base.OnEnable();
    }

    public override void Start()
    {
        base.Start();
    }

    bool _chem_bool;

    private void Update()
    {
        if (!checkin) return;
        // A zero-distance CircleCast works as an overlap test: radius 2.5 around a point one unit
        // left of and one unit above the enemy.
        RaycastHit2D target = Physics2D.CircleCast(transform.position + new Vector3(-1, 1, 0), 2.5f, Vector2.zero, 0,
            PlayerController.Instance.PLayerMask);
        if (target.collider != null)
        {
            skeAni.loop = false;
            skeAni.AnimationName = attack;
            StartCoroutine("CheckChem");
        }
    }

    IEnumerator CheckChem()
    {
        yield return new WaitForSeconds(0.2f);
        // Radius 1.5 lies inside the 2.5 trigger circle, so the player can set off the attack yet
        // be out of reach when the hit is judged.
        RaycastHit2D target = Physics2D.CircleCast(transform.position + new Vector3(-1, 1, 0), 1.5f, Vector2.zero, 0,
            PlayerController.Instance.PLayerMask);
        if (target.collider != null)
        {
            if (!_chem_bool)
            {
                if (!PlayerController.Instance._baove_bool)
                {
                    PlayerController.Instance.EffectMatmau.SetActive(false);
                    PlayerController.Instance.EffectMatmau.SetActive(true);
                    // The int overload excludes 2, so r is 0 or 1.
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

                    PlayerController.Instance.XuLyMau(-0.25f);
                }
            }

            _chem_bool = true;
        }
    }
}

/*
 * Drives one boss: each frame it walks toward the player unless an attack is running, and a
 * repeating timer picks one of four attack coroutines. The attack flag is the shared state: each
 * attack coroutine sets it while it plays, which halts movement in Update, and clears it at its
 * end. Win and lose are read from ManagerControllBoss.Instance. Update stops on win, and the next
 * timed Attack plays the death or idle animation and cancels the timer. skeleton and
 * ShukakuEffectBom are inherited from BossBasic.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using DG.Tweening;
using System;

public class Matatabi : BossBasic
{
    [SpineAnimation]
    public string movevithu;
    [SpineAnimation]
    public string die;
    [SpineAnimation]
    public string Stand;
    [SpineAnimation]
    public string skill1;
    [SpineAnimation]
    public string skill2;
    [SpineAnimation]
    public string skill3;
    [SpineAnimation]
    public string bomvithu;
    /// <summary>
    /// True while an attack coroutine runs; Update skips movement and animation changes while it is
    /// set.
    /// </summary>
    bool attack = false;
    public float speed;
    public GameObject EffectDanhthuong;
    public GameObject EffectPhunLua;
    public GameObject EffectToaLinhHon;
    public GameObject LinhHon;
    /// <summary>
    /// count and nextInCycle make every third Attack call take a fixed attack in rotation instead
    /// of a random one.
    /// </summary>
    int count;
    int nextInCycle;
    public override void OnEnable()
    {
        // CancelInvoke clears any schedule left from an earlier enable before the new one starts:
        // the first Attack comes after 4 seconds, then one every 3.5 seconds of scaled time.
        CancelInvoke();
        InvokeRepeating("Attack",4,3.5f);
        base.OnEnable();
    }
    public override void Update()
    {
        if (ManagerControllBoss.Instance._check_win == true)
        {
            return;
        }


        if (attack == false)
        {
            // Within 2 units of the player on x the boss stands still. Further away it faces the
            // player (FlipX true means facing right, the side the attacks spawn on) and moves
            // toward a point 4 units from the player on its own side, also taking the player's y
            // and z.
            if (MainBossPlayer.Ins.pos_Player.x + 2 < this.transform.position.x)
            {
                skeleton.Skeleton.FlipX = false;
                // Lerp with t = speed * deltaTime covers that fraction of the remaining gap each
                // frame; with speed 2 at 50 fps it covers 4% per frame, slowing as it closes.
                transform.position = Vector3.Lerp(this.transform.position, new Vector3(MainBossPlayer.Ins.pos_Player.x + 4, MainBossPlayer.Ins.pos_Player.y, MainBossPlayer.Ins.pos_Player.z), speed * Time.deltaTime);
                skeleton.loop = true;
                skeleton.AnimationName = movevithu;
            }
            else if (MainBossPlayer.Ins.pos_Player.x - 2 > this.transform.position.x)
            {
                skeleton.Skeleton.FlipX = true;
                transform.position = Vector3.Lerp(this.transform.position, new Vector3(MainBossPlayer.Ins.pos_Player.x - 4, MainBossPlayer.Ins.pos_Player.y, MainBossPlayer.Ins.pos_Player.z), speed * Time.deltaTime);
                skeleton.loop = true;
                skeleton.AnimationName = movevithu;
            }
            else
            {
                skeleton.loop = true;
                skeleton.AnimationName = Stand;
            }
        }

        base.Update();
    }

    void Attack()
    {

        // On win the death animation plays once at a fifth of normal speed and the timer is
        // cancelled, so no further attacks start.
        if (ManagerControllBoss.Instance._check_win == true)
        {
            skeleton.timeScale = 0.2f;
            skeleton.loop = false;
            skeleton.AnimationName = die;

            CancelInvoke();

            return;
        }


        // On lose the boss idles in a loop and the timer is cancelled.
        if (ManagerControllBoss.Instance._check_lose == true)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;

            CancelInvoke();

            return;
        }

        // With int arguments RandomRange returns 0 to 3; the upper bound is excluded.
        int r = UnityEngine.Random.RandomRange(0, 4);
        count++;
        // Trace: calls 1 and 2 stay random, call 3 forces 0, call 6 forces 1, call 9 forces 2,
        // call 12 forces 3, and call 15 starts again at 0.
        if(count >= 3)
        {
            count = 0;
            if(nextInCycle == 0)
            {
                r = 0;
                nextInCycle = 1;
            }
            else if(nextInCycle==1)
            {
                r = 1;
                nextInCycle = 2;
            }
            else if(nextInCycle==2)
            {
                r = 2;
                nextInCycle = 3;
            }
            else if(nextInCycle == 3)
            {
                r = 3;
                nextInCycle = 0;
            }
        }

        


        // Attack does not check the attack flag. The coroutines keep attack set for about 2 to 3.3
        // seconds, which at normal time ends before the next 3.5-second call.
        if (r == 0)
        {
            StartCoroutine(AttactBoom());
            return;
        }
        else if(r == 1)
        {
            StartCoroutine(AttackDanhthuong());
            return;
        }
        else if (r == 2)
        {
            StartCoroutine(AttackPhunLua());
            return;
        }
        else if (r == 3)
        {
            StartCoroutine(AttackToaLinhHon());
            return;
        }

    }

    IEnumerator AttactBoom()
    {

        // The camera shake always lasts 3 seconds; the argument only sets its amplitude.
        StartCoroutine(Shake(0.1f));

        //Set trạng thái attack
        attack = true;
        skeleton.loop = false;
        skeleton.AnimationName = bomvithu;

        Vector3 pos;
        bool filpx;

        // The side is captured now, so the launch 2 seconds later uses the facing at spawn. The
        // bomb appears 3 units ahead and 3 units up.
        if (skeleton.Skeleton.FlipX == true)
        {
            pos = new Vector3(3f, 3f, 0);
            filpx = true;
        }
        else
        {
            pos = new Vector3(-3f, 3f, 0);
            filpx = false;
        }

        // Spawned into the poolboss pool and scaled from 0.2 to 6 over 3 seconds with DOTween, so
        // it is still growing when it is launched at 2 seconds.
        Transform bom = PathologicalGames.PoolManager.Pools["poolboss"].Spawn(ShukakuEffectBom, transform.position + pos, Quaternion.identity);
        bom.localScale = Vector3.one * 0.2f;
        bom.DOScale(Vector3.one * 6, 3f);
        yield return new WaitForSeconds(2f);

        if (filpx == true)
        {
            // Sets a horizontal velocity of 30 units per second in the facing direction through
            // its Rigidbody2D; the bomb is not despawned here.
            bom.GetComponent<Rigidbody2D>().velocity = new Vector2(30, 0);
        }
        else
        {
            bom.GetComponent<Rigidbody2D>().velocity = new Vector2(-30, 0);
        }
        // attack clears right after the launch, without the 1.2-second pause the other attacks
        // keep.
        attack = false;

        // The idle animation is skipped on win so it does not replace the death animation started
        // by Attack.
        if (ManagerControllBoss.Instance._check_win == false)
        {
            // xu ly attack
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }
    }

    IEnumerator AttackDanhthuong()
    {
        attack = true;
        skeleton.loop = false;
        skeleton.AnimationName = skill3;
        yield return new WaitForSeconds(0.1f);

        RaycastHit2D target;
        GameObject temp;
        GameObject temp2;
        if (skeleton.Skeleton.FlipX == true)
        {
            // A CircleCast with zero distance tests only the radius-4 circle at its origin, 1 unit
            // ahead and 1 unit up, against the player layer.
            target = Physics2D.CircleCast(transform.position + new Vector3(1, 1, 0), 4f, Vector2.zero, 0, MainBossPlayer.Ins.LayerPlayer);
            temp = PathologicalGames.PoolManager.Pools["Effect"].Spawn(EffectDanhthuong, transform.position + new Vector3(3, 1, 0), transform.rotation).gameObject;
            // A negative x scale mirrors the effect when facing right; the second effect lands 1
            // unit closer to the boss 0.3 seconds later.
            temp.transform.localScale = new Vector3(-2, 2, 2.5f);
            yield return new WaitForSeconds(0.3f);       
            temp2 = PathologicalGames.PoolManager.Pools["Effect"].Spawn(EffectDanhthuong, transform.position + new Vector3(2f, 1, 0), transform.rotation).gameObject;
            temp2.transform.localScale = new Vector3(-2, 2, 2.5f);
        }
        else
        {
            target = Physics2D.CircleCast(transform.position + new Vector3(-1, 1, 0), 4f, Vector2.zero, 0, MainBossPlayer.Ins.LayerPlayer);
            temp = PathologicalGames.PoolManager.Pools["Effect"].Spawn(EffectDanhthuong, transform.position + new Vector3(-3, 1, 0), transform.rotation).gameObject;
            temp.transform.localScale = new Vector3(2, 2, 2.5f);
            yield return new WaitForSeconds(0.3f);
            temp2 = PathologicalGames.PoolManager.Pools["Effect"].Spawn(EffectDanhthuong, transform.position + new Vector3(-2f, 1, 0), transform.rotation).gameObject;
            temp2.transform.localScale = new Vector3(2, 2, 2.5f);
        }


        // Damage uses the hit found at 0.1 seconds and is applied after the 0.3-second delay, so a
        // player who leaves the circle in between is still hit; it calls XuLyMau with -0.3f.
        if (target.collider != null)
        {
            MainBossPlayer.Ins.XuLyMau(-0.3f);
        }

        // Both effects are despawned 0.5 seconds later, then the boss idles for 1.2 seconds before
        // attack clears, 2.1 seconds in all.
        yield return new WaitForSeconds(0.5f);
        PathologicalGames.PoolManager.Pools["Effect"].Despawn(temp.transform);
        PathologicalGames.PoolManager.Pools["Effect"].Despawn(temp2.transform);

        if (ManagerControllBoss.Instance._check_win == false)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }

        yield return new WaitForSeconds(1.2f);
        attack = false;
    }

    IEnumerator AttackToaLinhHon()
    {
        attack = true;
        skeleton.loop = false;
        skeleton.AnimationName = skill1;
        yield return new WaitForSeconds(0.1f);

        // The effect stays at the boss position while three LinhHon objects spawn into poolboss 2
        // units above it, 0.3 seconds apart; only the effect is despawned here.
        GameObject temp = PathologicalGames.PoolManager.Pools["Effect"].Spawn(EffectToaLinhHon, transform.position, transform.rotation).gameObject;
       
            yield return new WaitForSeconds(0.3f);
        PathologicalGames.PoolManager.Pools["poolboss"].Spawn(LinhHon, transform.position+Vector3.up*2, Quaternion.identity);

        yield return new WaitForSeconds(0.3f);
        PathologicalGames.PoolManager.Pools["poolboss"].Spawn(LinhHon, transform.position+ Vector3.up * 2, Quaternion.identity);

        yield return new WaitForSeconds(0.3f);
        PathologicalGames.PoolManager.Pools["poolboss"].Spawn(LinhHon, transform.position + Vector3.up * 2, Quaternion.identity);


        PathologicalGames.PoolManager.Pools["Effect"].Despawn(temp.transform);

        if (ManagerControllBoss.Instance._check_win == false)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }
        yield return new WaitForSeconds(1.2f);
        attack = false;
    }

    IEnumerator AttackPhunLua()
    {
        attack = true;
        skeleton.loop = false;
        skeleton.AnimationName = skill2;
        yield return new WaitForSeconds(0.1f);

        GameObject temp;

        // The effect sits 5.5 units ahead and 2.5 units up, and its SpriteRenderer.flipX is set
        // opposite to the skeleton's FlipX.
        if (skeleton.Skeleton.FlipX == true)
        {
            temp = PathologicalGames.PoolManager.Pools["Effect"].Spawn(EffectPhunLua, transform.position + new Vector3(5.5f, 2.5f, 0), transform.rotation).gameObject;
            temp.GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            temp = PathologicalGames.PoolManager.Pools["Effect"].Spawn(EffectPhunLua, transform.position + new Vector3(-5.5f, 2.5f, 0), transform.rotation).gameObject;
            temp.GetComponent<SpriteRenderer>().flipX = true;
        }

            // The effect is held for 2 seconds, the longest hold of the four attacks, so this
            // attack takes about 3.3 seconds in total.
            yield return new WaitForSeconds(2f);


        PathologicalGames.PoolManager.Pools["Effect"].Despawn(temp.transform);

        if (ManagerControllBoss.Instance._check_win == false)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }
        yield return new WaitForSeconds(1.2f);
        attack = false;
    }

    IEnumerator Shake(float shake)
    {
        float elapsed = 0.0f;

        // The start position is saved and restored at the end, so any other camera move during the
        // 3 seconds is overwritten.
        Vector3 originalCamPos = Camera.main.transform.position;

        while (elapsed < 3f)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / 3f;
            // damper stays at 1 until 75% of the duration, then falls linearly to 0. At 2.625
            // seconds p = 0.875 and 4p - 3 = 0.5, so damper = 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1f);

            // map noise to [-1, 1]
            float x = UnityEngine.Random.value * 2.0f - 1.0f;
            float y = UnityEngine.Random.value * 2.0f - 1.0f;
            // Each frame the offset is a fresh random value in [-shake, shake] on x and y; with
            // shake 0.1 the camera moves up to 0.1 units.
            x *= shake * damper;
            y *= shake * damper;

            Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }

        Camera.main.transform.position = originalCamPos;
    }
}

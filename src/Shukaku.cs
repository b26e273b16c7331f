/*
 * Runs a boss that walks toward the player and fires a timed cycle of attacks. Update turns the
 * boss to face the player and walks it toward them, checking each frame whether an active punch
 * reaches the player. After a 5 second delay, Attack runs every 3.5 seconds and starts one of four
 * attack coroutines, each spawning pooled objects. The shared attack flag is set while a coroutine
 * runs, which freezes facing and walking in Update. The punch flag opens the window in which
 * Update can deal punch damage.
 */
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Shukaku : BossBasic
{
    /// <summary>
    /// Pooled prefab spawned four times in a row by AttackSand.
    /// </summary>
    public GameObject Attack2Prefab;
    /// <summary>
    /// Walking speed in world units per second, applied through Time.deltaTime.
    /// </summary>
    public float speed;
    /// <summary>
    /// True while an attack coroutine runs; Update neither turns nor walks the boss while it is
    /// set.
    /// </summary>
    private bool attack;

    [SpineAnimation("", "")]
    public string bomvithu;

    [SpineAnimation("", "")]
    public string movevithu;

    [SpineAnimation("", "")]
    public string jump;

    [SpineAnimation("", "")]
    public string die;

    [SpineAnimation("", "")]
    public string attckPunch;

    [SpineAnimation("", "")]
    public string attackLook;

    [SpineAnimation("", "")]
    public string attackStand;

    [SpineAnimation("", "")]
    public string Stand;

    private Coroutine ChangeMauCoroutine;

    private Rigidbody2D _rigidbody2D;

    /// <summary>
    /// Opened by AttackPunch; while true, Update checks for a hit. It is cleared on the first hit,
    /// so each punch damages at most once.
    /// </summary>
    private bool _danhthuong_bool;
    public GameObject EffectDanhthuong;

    /// <summary>
    /// Counts Attack calls; every third call takes the fixed rotation instead of the random pick.
    /// </summary>
    private int count;
    /// <summary>
    /// Next attack index (0 to 3) in the fixed rotation, wrapping from 3 back to 0.
    /// </summary>
    private int nextInCycle;
    public GameObject SkillLook;
    private Vector3 _posPlayer;

    public override void OnEnable()
    {
        // Cancels any earlier schedule first, so enabling the object again does not stack a second
        // repeating Attack.
        CancelInvoke();
        InvokeRepeating("Attack", 5, 3.5f);
        base.OnEnable();
    }

    public override void Start()
    {
        // Cached for ShukakuJump, which pushes the boss with forces.
        _rigidbody2D = GetComponent<Rigidbody2D>();
        base.Start();
    }


    // Update is called once per frame
    public override void Update()
    {
        // After a win, Update returns here before base.Update, so the boss stops reacting.
        if (ManagerControllBoss.Instance._check_win) return;

        if (_danhthuong_bool)
        {
            RaycastHit2D hit2d;
            if (skeleton.Skeleton.FlipX)
            {
                // A zero direction and zero distance turn the cast into an overlap test. It checks
                // a circle of radius 4 centred one unit up and one unit toward the side the boss
                // faces.
                hit2d = Physics2D.CircleCast(transform.position + new Vector3(-1, 1, 0), 4, Vector2.zero, 0,
                    MainBossPlayer.Ins.LayerPlayer);
            }
            else
            {
                hit2d = Physics2D.CircleCast(transform.position + new Vector3(1, 1, 0), 4, Vector2.zero, 0,
                    MainBossPlayer.Ins.LayerPlayer);
            }

            if (hit2d.collider != null)
            {
                MainBossPlayer.Ins.XuLyMau(-0.3f);
                _danhthuong_bool = false;
            }
        }

        posBoss = transform.position;

        if (!attack)
        {
            // When the x positions are equal, neither branch runs and the facing is kept.
            if (MainBossPlayer.Ins.pos_Player.x < transform.position.x)
            {
                skeleton.Skeleton.FlipX = true;
            }
            else if (MainBossPlayer.Ins.pos_Player.x > transform.position.x)
            {
                skeleton.Skeleton.FlipX = false;
            }
        }

        if (!attack)
        {
            // The boss walks only while the player is more than 2 units away horizontally;
            // otherwise it stands. For example, a gap of 1.5 plays Stand.
            if (Mathf.Abs(MainBossPlayer.Ins.pos_Player.x - transform.position.x) > 2 &&
                MainBossPlayer.Ins.pos_Player.x < transform.position.x)
            {
                skeleton.Skeleton.FlipX = true;
                transform.Translate(Vector3.left * Time.deltaTime * speed);
                skeleton.loop = true;
                skeleton.AnimationName = movevithu;
            }
            else if (Mathf.Abs(MainBossPlayer.Ins.pos_Player.x - transform.position.x) > 2 &&
                     MainBossPlayer.Ins.pos_Player.x > transform.position.x)
            {
                skeleton.Skeleton.FlipX = false;
                transform.Translate(Vector3.right * Time.deltaTime * speed);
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

    private void Attack()
    {
        if (ManagerControllBoss.Instance._check_win)
        {
            // On a win, the death animation plays at a fifth of normal speed and all scheduled
            // attacks stop.
            skeleton.timeScale = 0.2f;
            skeleton.loop = false;
            skeleton.AnimationName = die;
            CancelInvoke();
            return;
        }

        if (ManagerControllBoss.Instance._check_lose)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
            CancelInvoke();
            return;
        }

        // Random pick from 0 to 3 (the upper bound is exclusive). On calls 3, 6, 9 and 12 it is
        // replaced by 0, 1, 2 and 3 in turn, so every attack comes up at least once per twelve
        // calls.
        int _tempp = UnityEngine.Random.Range(0, 4);
        count++;
        if (count >= 3)
        {
            count = 0;
            if (nextInCycle == 0)
            {
                _tempp = 0;
                nextInCycle = 1;
            }
            else if (nextInCycle == 1)
            {
                _tempp = 1;
                nextInCycle = 2;
            }
            else if (nextInCycle == 2)
            {
                _tempp = 2;
                nextInCycle = 3;
            }
            else if (nextInCycle == 3)
            {
                _tempp = 3;
                nextInCycle = 0;
            }
        }

        if (_tempp == 0)
        {
            StartCoroutine(AttackSand());
        }
        else if (_tempp == 1)
        {
            StartCoroutine(AttackPunch());
        }
        else if (_tempp == 2)
        {
            StartCoroutine(AttactBoom());
        }
        else if (_tempp == 3)
        {
            StartCoroutine(AttackLook());
        }
    }

    private IEnumerator AttackSand()
    {
        StartCoroutine(Shake(.05f));
        attack = true;
        skeleton.loop = false;
        skeleton.AnimationName = attackStand;

        // Each spawn sits 2.5 units farther out and is taller: cout 1 to 4 gives offsets 2.5, 5,
        // 7.5 and 10 with y scale 0.5, 1, 1.5 and 2.
        var cout = 0;
        float delta = 2.5f;
        // The waits add up to 1 + 0.9 + 1.1 = 3 seconds, which is inside the 3.5 second attack
        // interval.
        yield return new WaitForSeconds(1f);
        cout++;
        if (skeleton.Skeleton.FlipX)
        {
            PoolManager.Pools["poolboss"].Spawn(Attack2Prefab, transform.position + Vector3.left * cout * delta,
                Quaternion.identity).transform.localScale = new Vector3(1, cout / 2f, 1);
            yield return new WaitForSeconds(.3f);
            cout++;
            PoolManager.Pools["poolboss"].Spawn(Attack2Prefab, transform.position + Vector3.left * cout * delta,
                Quaternion.identity).transform.localScale = new Vector3(1, cout / 2f, 1);
            yield return new WaitForSeconds(.3f);
            cout++;
            PoolManager.Pools["poolboss"].Spawn(Attack2Prefab, transform.position + Vector3.left * cout * delta,
                Quaternion.identity).transform.localScale = new Vector3(1, cout / 2f, 1);
            yield return new WaitForSeconds(.3f);
            cout++;
            PoolManager.Pools["poolboss"].Spawn(Attack2Prefab, transform.position + Vector3.left * cout * delta,
                Quaternion.identity).transform.localScale = new Vector3(1, cout / 2f, 1);
        }
        else
        {
            PoolManager.Pools["poolboss"].Spawn(Attack2Prefab, transform.position + Vector3.right * cout * delta,
                Quaternion.identity).transform.localScale = new Vector3(1, cout / 2f, 1);
            yield return new WaitForSeconds(.3f);
            cout++;
            PoolManager.Pools["poolboss"].Spawn(Attack2Prefab, transform.position + Vector3.right * cout * delta,
                Quaternion.identity).transform.localScale = new Vector3(1, cout / 2f, 1);
            yield return new WaitForSeconds(.3f);
            cout++;
            PoolManager.Pools["poolboss"].Spawn(Attack2Prefab, transform.position + Vector3.right * cout * delta,
                Quaternion.identity).transform.localScale = new Vector3(1, cout / 2f, 1);
            yield return new WaitForSeconds(.3f);
            cout++;
            PoolManager.Pools["poolboss"].Spawn(Attack2Prefab, transform.position + Vector3.right * cout * delta,
                Quaternion.identity).transform.localScale = new Vector3(1, cout / 2f, 1);
        }

        // The boss goes back to Stand only if the fight is not won, so the death animation is not
        // overwritten.
        yield return new WaitForSeconds(1.1f);
        attack = false;
        if (!ManagerControllBoss.Instance._check_win)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }
    }

    private IEnumerator AttackPunch()
    {
        attack = true;
        _danhthuong_bool = true;
        skeleton.loop = false;
        skeleton.AnimationName = attckPunch;
        // The effect appears half a second into the punch animation. The whole attack lasts 1.5
        // seconds before the boss can walk again.
        yield return new WaitForSeconds(.5f);
        GameObject _temp;
        if (skeleton.Skeleton.FlipX)
        {
            _temp = PoolManager.Pools["Effect"]
                .Spawn(EffectDanhthuong, transform.position + new Vector3(1, 2, 0), Quaternion.identity).gameObject;
            _temp.transform.localScale = new Vector3(2, 2, 2);
        }
        else
        {
            _temp = PoolManager.Pools["Effect"]
                .Spawn(EffectDanhthuong, transform.position + new Vector3(-1, 2, 0), Quaternion.identity).gameObject;
            _temp.transform.localScale = new Vector3(-2, 2, 2);
        }

        yield return new WaitForSeconds(1f);
        attack = false;
        if (!ManagerControllBoss.Instance._check_win)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }

        // Closes the hit window even if the punch missed, and returns the effect to its pool.
        _danhthuong_bool = false;
        PoolManager.Pools["Effect"].Despawn(_temp.transform);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 1, 1, .3f);
        // Shows the punch hit circle in the editor (radius 4, offset one left and one up).
        Gizmos.DrawSphere(transform.position + new Vector3(-1, 1, 0), 4);
    }

    private IEnumerator AttackLook()
    {
        StartCoroutine(Shake(.05f));
        attack = true;
        skeleton.loop = false;
        skeleton.AnimationName = attackLook;
        // Spawns the effect at the player's position at cast time, 0.8 units above it, so the spot
        // does not follow the player afterwards.
        PoolManager.Pools["poolboss"].Spawn(SkillLook, MainBossPlayer.Ins.pos_Player + Vector3.up * 0.8f,
            Quaternion.identity);
        yield return new WaitForSeconds(2f);
        attack = false;
        if (!ManagerControllBoss.Instance._check_win)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }
    }

    private IEnumerator AttactBoom()
    {
        StartCoroutine(Shake(.1f));
        attack = true;
        skeleton.loop = false;
        skeleton.AnimationName = bomvithu;
        Vector3 pos;
        // Facing is captured before the wait, so the launch direction matches the side on which
        // the bomb was spawned.
        bool filpx;
        if (skeleton.Skeleton.FlipX)
        {
            pos = new Vector3(-1.5f, 4f, 0);
            filpx = true;
        }
        else
        {
            pos = new Vector3(1.5f, 4f, 0);
            filpx = false;
        }

        var bom = PoolManager.Pools["poolboss"].Spawn(ShukakuEffectBom, transform.position + pos, Quaternion.identity);
        // The bomb grows from 0.2 toward 6 over 3 seconds. It is launched at 2 seconds, while it
        // is still growing.
        bom.transform.localScale = Vector3.one * .2f;
        bom.transform.DOScale(Vector3.one * 6, 3);
        yield return new WaitForSeconds(2f);
        if (filpx)
        {
            // Launched horizontally at 30 units per second toward the side the boss faced.
            bom.GetComponent<Rigidbody2D>().velocity = new Vector2(-30, 0);
        }
        else
        {
            bom.GetComponent<Rigidbody2D>().velocity = new Vector2(30, 0);
        }

        attack = false;
        if (!ManagerControllBoss.Instance._check_win)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }
    }

    private IEnumerator ShukakuJump()
    {
        yield return new WaitForSeconds(0f);
        attack = true;
        skeleton.loop = false;
        skeleton.AnimationName = jump;
        if (skeleton.skeleton.FlipX)
        {
            // Impulse up and toward the facing side, scaled by the body's mass.
            _rigidbody2D.AddForce(new Vector2(-200, 800));
        }
        else
        {
            _rigidbody2D.AddForce(new Vector2(200, 800));
        }

        // The flag is cleared right after the force is added, so Update can turn and walk the boss
        // while it is in the air.
        attack = false;
        yield return new WaitForSeconds(.5f);
        if (!ManagerControllBoss.Instance._check_win)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }
    }

    private IEnumerator Shake(float shake)
    {
        float elapsed = 0.0f;
        // The camera position is stored first, so every frame offsets from the same point and the
        // camera is put back there at the end.
        Vector3 originalCamPos = Camera.main.transform.position;
        float duration = 3;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // The damper stays at 1 for the first 75% of the 3 seconds, then falls linearly to 0.
            // At 2.625 s, percent is 0.875, which gives 4*0.875-3 = 0.5 and a damper of 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // A random value in [-1, 1], scaled below so the offset stays within plus or minus
            // shake.
            float x = UnityEngine.Random.value * 2.0f - 1.0f;
            float y = UnityEngine.Random.value * 2.0f - 1.0f;
            x *= shake * damper;
            y *= shake * damper;

            Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }

        Camera.main.transform.position = originalCamPos;
    }
}

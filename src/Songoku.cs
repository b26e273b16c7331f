/*
 * Boss behaviour layered on BossBasic. Each frame the boss turns toward the player and walks
 * toward them until it is within 3 units on x. A repeating 4.5-second timer calls Attack, which
 * starts one of four attack coroutines: mostly at random, but every third call takes the next move
 * in a fixed rotation. The attack flag is set by each coroutine and cleared at its end unless the
 * fight is won. While it is set, the boss neither turns nor walks. The win and lose flags on
 * ManagerControllBoss stop the timer, and a win also plays the death animation slowed down.
 */
using DG.Tweening;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using System.Collections;

public class Songoku : BossBasic
{
    [SpineAnimation]
    public string movevithu, jump, die, Stand, skill1, skill2, skill3, bomvithu;
    /// <summary>
    /// True while an attack coroutine is playing; while it is set, Update neither flips nor moves
    /// the boss.
    /// </summary>
    private bool attack;
    private bool _danhthuong_bool;
    private Rigidbody2D _rigidbody2D;
    public GameObject EffectDanhthuong, EffectPhunlua, EffectToadoc, ToaDocSon;
    /// <summary>
    /// count tallies Attack calls since the last forced move. nextInCycle holds the forced move (0
    /// to 3) that comes next.
    /// </summary>
    private int count, nextInCycle;
    public float speed = 1f;
    public override void OnEnable()
    {
        // Cancelling first stops a re-enabled boss from stacking a second repeating timer. The
        // first attack comes 1 second after enable, then one every 4.5 seconds.
        CancelInvoke("Attack");
        InvokeRepeating("Attack", 1F, 4.5f);
        base.OnEnable();
    }
    public override void Start()
    {
        // The body is cached here, before the first attack fires 1 second after enable. The jump
        // and the gravity changes in the attacks need it.
        _rigidbody2D = GetComponent<Rigidbody2D>();
        base.Start();
    }

    public override void Update()
    {
        // After a win nothing below runs, including BossBasic's Update.
        if (ManagerControllBoss.Instance._check_win)
            return;
        // FlipX false faces left, toward a player at smaller x, and true faces right. When the x
        // values are equal, the current facing is kept.
        if (!attack)
            if (MainBossPlayer.Ins.pos_Player.x < transform.position.x)
                skeleton.Skeleton.FlipX = false;
            else if(MainBossPlayer.Ins.pos_Player.x > transform.position.x)
                skeleton.Skeleton.FlipX = true;
        // The boss walks toward the player at speed units per second while the gap on x exceeds 3.
        // For example, with the boss at x 10 and the player at 5, the gap is 5, so it translates
        // left and loops the walk animation.
        if(!attack)
        if (!ManagerControllBoss.Instance._check_win)
        {

            if (Mathf.Abs(MainBossPlayer.Ins.pos_Player.x - transform.position.x) > 3 && MainBossPlayer.Ins.pos_Player.x < transform.position.x)
            {
                skeleton.Skeleton.FlipX = false;
                transform.Translate(Vector3.left * Time.deltaTime * speed);
                skeleton.loop = true;
                skeleton.AnimationName = movevithu;
            }
            else if (Mathf.Abs(MainBossPlayer.Ins.pos_Player.x - transform.position.x) > 3 && MainBossPlayer.Ins.pos_Player.x > transform.position.x)
            {
                skeleton.Skeleton.FlipX = true;
                transform.Translate(Vector3.right * Time.deltaTime * speed);
                skeleton.loop = true;
                skeleton.AnimationName = movevithu;
            }
            else
            {
                // Within 3 units the boss stands still. AttackDanhthuong only jumps when the gap
                // is larger than this same distance.
                skeleton.loop = true;
                skeleton.AnimationName = Stand;
            }
        }

        base.Update();
    }

    private void Attack()
    {
        // A win ends the cycle with the death animation at one fifth speed. CancelInvoke then
        // stops this repeating call.
        if (ManagerControllBoss.Instance._check_win)
        {
            skeleton.timeScale = 0.2f;
            skeleton.loop = false;
            skeleton.AnimationName = die;
            CancelInvoke();
            return;
        }
        // A loss leaves the boss looping its stand animation and stops further attacks.
        if (ManagerControllBoss.Instance._check_lose)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
            CancelInvoke();
            return;
        }
        // The integer Random.Range excludes the upper bound, so k is 0 to 3.
        var k = Random.Range(0, 4);
        count++;
        // Every third call overrides the random pick. Calls 3, 6, 9 and 12 force k to 0, 1, 2 and
        // 3 in turn, and then the rotation repeats.
        if (count >= 3)
        {
            count = 0;
            if (nextInCycle == 0)
            {
                k = 0;
                nextInCycle = 1;
            }
            else if (nextInCycle == 1)
            {
                k = 1;
                nextInCycle = 2;
            }
            else if (nextInCycle == 2)
            {
                k = 2;
                nextInCycle = 3;
            }
            else if (nextInCycle == 3)
            {
                k = 3;
                nextInCycle = 0;
            }
        }
       
        // The moves last about 2, 2.5, 3.3 and 3.5 seconds respectively, each shorter than the
        // 4.5-second repeat.
        if (k == 0) StartCoroutine(AttackToaDoc());
        else if (k == 1) StartCoroutine(AttactBoom());
        else if (k == 2) StartCoroutine(AttackDanhthuong());
        else if(k == 3) StartCoroutine(AttackPhunlua());
    }

    IEnumerator AttactBoom()
    {
        // The camera shake always lasts 3 seconds, longer than this move.
        StartCoroutine(Shake(0.08f));
        attack = true;
        skeleton.loop = false;
        skeleton.AnimationName = bomvithu;
        Vector3 pos;
        // The facing is captured now, so the launch after the wait goes the same way the bomb was
        // placed.
        var filpx = false;
        if (skeleton.Skeleton.FlipX)
        {
            pos = new Vector3(2f, 4f, 0);
            filpx = true;
        }
        else
        {
            pos = new Vector3(-2f, 4f, 0);
        }
        // The bomb spawns 2 units ahead and 4 units up on the facing side. A DOTween tween then
        // grows it from 0.2 to 6 times its scale over 3 seconds.
        var bom = PoolManager.Pools["poolboss"].Spawn(ShukakuEffectBom, transform.position + pos, Quaternion.identity);
        bom.transform.localScale = Vector3.one * 0.2f;
        bom.transform.DOScale(Vector3.one * 6f, 3f);
        yield return new WaitForSeconds(2f);
        // After 2 seconds of charging, the bomb is launched horizontally at 30 units per second
        // while still growing.
        if (filpx)
        {
            bom.GetComponent<Rigidbody2D>().velocity = new Vector2(30f, 0);
        }
        else
        {
            bom.GetComponent<Rigidbody2D>().velocity = new Vector2(-30f, 0); 
        }
        // This is skipped after a win, so the death animation set by Attack is not replaced by
        // Stand. The same guard ends the other moves.
        if (!ManagerControllBoss.Instance._check_win)
        {
            attack = false;
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }
        
    }

    IEnumerator AttackPhunlua()
    {
        StartCoroutine(Shake(0.05f));
        attack = true;
        skeleton.loop = false;
        skeleton.AnimationName = skill2;
        yield return new WaitForSeconds(.4f);
        // Three projectiles fire 0.5 seconds apart, each launched lower and slower than the last:
        // (6, 11), (4, 8), then (2, 5) when facing right, with x mirrored when facing left.
        if (skeleton.Skeleton.FlipX)
        {
            PoolManager.Pools["poolboss"].Spawn(EffectPhunlua, transform.position + new Vector3(2, 2.5f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(6f, 11);
            yield return new WaitForSeconds(0.5f);
            PoolManager.Pools["poolboss"].Spawn(EffectPhunlua, transform.position + new Vector3(2, 2.3f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(4f, 8f);
            yield return new WaitForSeconds(0.5f);
            PoolManager.Pools["poolboss"].Spawn(EffectPhunlua, transform.position + new Vector3(1.5f, 2.1f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(2f, 5f);

        }
        else
        {
            PoolManager.Pools["poolboss"].Spawn(EffectPhunlua, transform.position + new Vector3(-2, 2.5f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-6f, 11);
            yield return new WaitForSeconds(0.5f);
            PoolManager.Pools["poolboss"].Spawn(EffectPhunlua, transform.position + new Vector3(-2, 2.3f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-4f, 8f);
            yield return new WaitForSeconds(0.5f);
            PoolManager.Pools["poolboss"].Spawn(EffectPhunlua, transform.position + new Vector3(-1.5f, 2.1f, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-2f, 5f);
        }

        yield return new WaitForSeconds(1.1f);
        if (!ManagerControllBoss.Instance._check_win)
        {
            attack = false;
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }  
    }
    IEnumerator AttackDanhthuong()
    {
        attack = true;
        // Beyond 3 units on x, the boss first leaps toward the player with velocity (8, 40), its x
        // sign taken from FlipX. Closer than that, it strikes in place after the same 1-second
        // wait.
        if(Mathf.Abs(MainBossPlayer.Ins.pos_Player.x - transform.position.x) > 3)
        {           
            skeleton.loop = false;
            skeleton.AnimationName = jump;
            if (skeleton.Skeleton.FlipX)
            {
                _rigidbody2D.velocity = new Vector2(8f, 40f);
            }
            else
            {
                _rigidbody2D.velocity = new Vector2(-8f, 40f);
            }
        }
      
        yield return new WaitForSeconds(1);
        StartCoroutine(Shake(0.05f));
        _danhthuong_bool = true;
        skeleton.loop = false;
        skeleton.AnimationName = skill1;
        GameObject temp;
        // The strike effect is placed 2.5 units to the facing side. When facing right it is
        // mirrored with a negative x scale.
        if (skeleton.Skeleton.FlipX)
        {
            temp = PoolManager.Pools["Effect"].Spawn(EffectDanhthuong, transform.position + new Vector3(2.5f,2,0), Quaternion.identity).gameObject;
            temp.transform.localScale = new Vector3(-2,2,2);

        }
        else
        {
            temp = PoolManager.Pools["Effect"].Spawn(EffectDanhthuong, transform.position + new Vector3(-2.5f, 2, 0), Quaternion.identity).gameObject;
            temp.transform.localScale = new Vector3(2, 2, 2);
        }
        yield return new WaitForSeconds(1.1f);
        // This coroutine returns the strike effect to the "Effect" pool itself, 1.1 seconds after
        // spawning it.
        PoolManager.Pools["Effect"].Despawn(temp.transform);
        if (!ManagerControllBoss.Instance._check_win)
        {
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }
        _danhthuong_bool = false;
        // attack stays set for 1.2 seconds after the strike animation ends, so the boss neither
        // turns nor walks during that time.
        yield return new WaitForSeconds(1.2f);
        attack = false;
    }

    IEnumerator AttackToaDoc()
    {

        attack = true;
        _danhthuong_bool = true;
        skeleton.loop = true;
        skeleton.AnimationName = skill3;
        // Gravity is zeroed so the boss can glide to the origin with DOMove over 1 second and
        // hover there. Before gliding it faces toward x 0, so a boss left of the origin faces
        // right.
        _rigidbody2D.gravityScale = 0;
        if(transform.position.x < 0)
        {
            skeleton.Skeleton.FlipX = true;
        }
        else
        {           
            skeleton.Skeleton.FlipX = false;
        }
        transform.DOMove(new Vector3(0, 0, transform.position.z), 1f);
        yield return new WaitForSeconds(1f);
        // Three waves, 0.5 seconds apart, each fire six projectiles from 3 units above the boss.
        // All have vertical speed 8, with horizontal speeds of ±8, ±5, ±2, then ±9, ±6, ±3, then
        // ±8, ±5, ±2 again.
        var temp = PoolManager.Pools["Effect"].Spawn(EffectToadoc, transform.position + new Vector3(0, 2, 0), Quaternion.identity).transform;
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(8, 8);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-8, 8);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(5, 8f);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-5, 8);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(2, 8f);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 8f);
        yield return new WaitForSeconds(0.5f);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(9, 8f);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-9, 8f);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(6, 8f);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-6, 8f);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(3, 8f);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-3, 8f);
        yield return new WaitForSeconds(0.5f);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(8, 8);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-8, 8);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(5, 8);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-5, 8);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(2, 8);
        PoolManager.Pools["poolboss"].Spawn(ToaDocSon, transform.position + new Vector3(0, 3, 0), Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 8);
        yield return new WaitForSeconds(0.5f);
        // Gravity goes back to 5 so the boss drops from its hover, and the effect spawned above it
        // is despawned.
        _rigidbody2D.gravityScale = 5f;
        PoolManager.Pools["Effect"].Despawn(temp);
        yield return new WaitForSeconds(1);
        if (!ManagerControllBoss.Instance._check_win)
        {
            attack = false;
            skeleton.loop = true;
            skeleton.AnimationName = Stand;
        }

    }

    /// <summary>
    /// Jitters the main camera by up to shake units on x and y each frame for 3 seconds, then
    /// restores the position it had when the shake began. Any camera move made elsewhere during the
    /// shake is overwritten.
    /// </summary>
    private IEnumerator Shake(float shake)
    {
        var elapsed = 0.0f;

        Vector3 originalCamPos = Camera.main.transform.position;

        while (elapsed < 3.0f)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / 3.0f;
            // damper stays 1 for the first three quarters of the 3 seconds, then falls linearly to
            // 0. For example, at 2.7 s percentComplete is 0.9 and 4 × 0.9 - 3 is 0.6, so damper is
            // 0.4.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= shake * damper;
            y *= shake * damper;

            Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);
            yield return null;
        }

        Camera.main.transform.position = originalCamPos;
    }
}

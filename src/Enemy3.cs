/*
 * A ranged enemy. Once the player's x is within 14 units, it plays its attack animation, and 0.3
 * seconds later it spawns one projectile chosen by Id (11, 3 or 12) from the "enemy" pool,
 * parented to the player's map. The _ban_bool flag is reset on each enable and allows one shot per
 * spawn.
 */
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using System.Collections;

public class Enemy3 : Enemy
{
    private SkeletonAnimation ani;
    [SpineAnimation]
    public string attack, stand;
    public GameObject phitieu, Shuriken, phep;
    private bool _ban_bool;
    public override void OnEnable()
    {
        base.OnEnable();
        _ban_bool = false;
    }
    public override void Start()
    {
        ani = GetComponent<SkeletonAnimation>();
    }

	void Update () {
	    if (Mathf.Abs(transform.position.x - PlayerController.Instance.posplayer.x) < 14 && !_ban_bool)
	    {
            ani.loop = false;
            ani.AnimationName = attack;
            // Update starts a new coroutine every frame until the first one finishes. Because the
            // flag is checked again after the wait, only the earliest coroutine spawns a
            // projectile.
            StartCoroutine(SpawnDan());
        }
	    else
	    {
            // After the shot, or while the player is out of range, the stand animation loops.
            ani.loop = true;
            ani.AnimationName = stand;
	    }
	}

    IEnumerator SpawnDan()
    {
        yield return new WaitForSeconds(0.3f);
        
        if (!_ban_bool)
        {
            if (Id == 11)
                PoolManager.Pools["enemy"].Spawn(Shuriken, transform.position + new Vector3(-1, 2, 0), Quaternion.identity).SetParent(PlayerController.Instance.Map);
            else if (Id == 3)
                PoolManager.Pools["enemy"].Spawn(phitieu, transform.position + new Vector3(-1, 2, 0), Quaternion.identity).SetParent(PlayerController.Instance.Map);
            else if (Id == 12)
                PoolManager.Pools["enemy"].Spawn(phep, transform.position + new Vector3(-1, 2, 0), Quaternion.identity).SetParent(PlayerController.Instance.Map); 

        }
        // The flag is set even when Id matches none of the three cases, so such an enemy never
        // shoots again until it is re-enabled.
        _ban_bool = true;
    }
}

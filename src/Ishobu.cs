/*
 * Boss that chases the player while idle and attacks on a timer. OnEnable schedules Attack every
 * 3.5 seconds after a 4 second delay, and Attack starts one of four attack coroutines. The private
 * attack flag is shared: each attack coroutine sets it while it runs, and Update stops chasing
 * while it is true. Attack picks a random type, but every third call forces the next type in a
 * fixed 0-1-2-3 cycle. Once the manager flags a win or a loss, Attack sets the final animation and
 * cancels its own repeating call.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class Ishobu : BossBasic
{
	[SpineAnimation("", "")]
	public string movevithu;

	[SpineAnimation("", "")]
	public string die;

	[SpineAnimation("", "")]
	public string Stand;

	[SpineAnimation("", "")]
	public string skill1;

	[SpineAnimation("", "")]
	public string skill2;

	[SpineAnimation("", "")]
	public string skill3;

	[SpineAnimation("", "")]
	public string bomvithu;

	public float speed;

	/// <summary>
	/// True only while an attack coroutine runs; the two bomb attacks never set it when the player
	/// is not grounded.
	/// </summary>
	private bool attack;

	public GameObject EffectDanhthuong;

	public GameObject wariningn;

	public GameObject waterbomb;

	public GameObject waterbomb2;

	/// <summary>
	/// count counts Attack calls toward the forced third call; nextInCycle is the type that call
	/// will use.
	/// </summary>
	private int count;

	private int nextInCycle;

	public override void OnEnable()
	{
		// Cancelling first keeps a re-enabled boss from stacking a second repeating Attack.
		CancelInvoke();
		InvokeRepeating("Attack", 4f, 3.5f);
		base.OnEnable();
	}

	public override void Update()
	{
		if (ManagerControllBoss.Instance._check_win)
		{
			return;
		}
		if (!attack)
		{
			// The chase target is 3 units to the near side of the player, so the boss stops beside
			// the player rather than on them. When the x values are equal it does not move but
			// still plays the move animation.
			if (MainBossPlayer.Ins.pos_Player.x < transform.position.x)
			{
				skeleton.Skeleton.FlipX = false;
				transform.position = Vector3.Lerp(transform.position, new Vector3(MainBossPlayer.Ins.pos_Player.x + 3f, MainBossPlayer.Ins.pos_Player.y, MainBossPlayer.Ins.pos_Player.z), speed * Time.deltaTime);
			}
			else if (MainBossPlayer.Ins.pos_Player.x > transform.position.x)
			{
				skeleton.Skeleton.FlipX = true;
				transform.position = Vector3.Lerp(transform.position, new Vector3(MainBossPlayer.Ins.pos_Player.x - 3f, MainBossPlayer.Ins.pos_Player.y, MainBossPlayer.Ins.pos_Player.z), speed * Time.deltaTime);
			}
			skeleton.loop = true;
			skeleton.AnimationName = movevithu;
		}
		// After a win the early return also skips base.Update, so posBoss stops updating.
		base.Update();
	}

	private void Attack()
	{
		if (ManagerControllBoss.Instance._check_win)
		{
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
		// Random.Range with ints excludes the upper bound, giving 0 to 3. Calls 3, 6, 9 and 12
		// force types 0, 1, 2 and 3, then the cycle repeats.
		int attackType = Random.Range(0, 4);
		count++;
		if (count >= 3)
		{
			count = 0;
			if (nextInCycle == 0)
			{
				attackType = 0;
				nextInCycle = 1;
			}
			else if (nextInCycle == 1)
			{
				attackType = 1;
				nextInCycle = 2;
			}
			else if (nextInCycle == 2)
			{
				attackType = 2;
				nextInCycle = 3;
			}
			else if (nextInCycle == 3)
			{
				attackType = 3;
				nextInCycle = 0;
			}
		}
		if (attackType == 0)
		{
			StartCoroutine(AttackDanhthuong());
		}
		else if (attackType == 1)
		{
			StartCoroutine(AttackBomBang());
		}
		else if (attackType == 2)
		{
			StartCoroutine(AttactBoom());
		}
		else if (attackType == 3)
		{
			StartCoroutine(AttackBomBang2());
		}
	}

	private IEnumerator AttactBoom()
	{
		// The camera shake runs on its own for 3 seconds, longer than this attack.
		StartCoroutine(Shake(0.1f));
		attack = true;
		skeleton.loop = false;
		skeleton.AnimationName = bomvithu;
		Vector3 pos;
		bool filpx;
		// FlipX is set when the player is to the right, so the bomb appears 3 units toward the
		// player and 2 up. The facing is stored before the wait and fixes the launch direction.
		if (skeleton.Skeleton.FlipX)
		{
			pos = new Vector3(3f, 2f, 0f);
			filpx = true;
		}
		else
		{
			pos = new Vector3(-3f, 2f, 0f);
			filpx = false;
		}
		Transform bom = PoolManager.Pools["poolboss"].Spawn(ShukakuEffectBom, transform.position + pos, Quaternion.identity);
		bom.transform.localScale = Vector3.one * 0.2f;
		// The scale tween runs from 0.2 to 6 over 3 seconds, so the bomb is still growing for
		// about a second after launch at 30 units per second.
		ShortcutExtensions.DOScale(bom.transform, Vector3.one * 6f, 3f);
		yield return new WaitForSeconds(2f);
		if (filpx)
		{
			bom.GetComponent<Rigidbody2D>().velocity = new Vector2(30f, 0f);
		}
		else
		{
			bom.GetComponent<Rigidbody2D>().velocity = new Vector2(-30f, 0f);
		}
		attack = false;
		if (!ManagerControllBoss.Instance._check_win)
		{
			skeleton.loop = true;
			skeleton.AnimationName = Stand;
		}
	}

	private IEnumerator AttackDanhthuong()
	{
		attack = true;
		skeleton.loop = false;
		skeleton.AnimationName = skill3;
		// The hit lands 1.1 seconds into the skill3 animation.
		yield return new WaitForSeconds(1.1f);
		GameObject temp;
		GameObject temp2;
		RaycastHit2D target;
		if (skeleton.Skeleton.FlipX)
		{
			temp = PoolManager.Pools["Effect"].Spawn(EffectDanhthuong, transform.position + new Vector3(2f, 1f, 0f), Quaternion.identity).gameObject;
			temp2 = PoolManager.Pools["Effect"].Spawn(EffectDanhthuong, transform.position + new Vector3(0f, 1f, 0f), Quaternion.identity).gameObject;
			temp.transform.localScale = new Vector3(-2.5f, 2.5f, 2.5f);
			temp2.transform.localScale = new Vector3(-2.5f, 2.5f, 2.5f);
			// A CircleCast with zero direction and distance acts as an overlap test: a player
			// collider within 4 units of a point 1 ahead and 1 up takes 0.3 damage.
			target = Physics2D.CircleCast(transform.position + new Vector3(1f, 1f, 0f), 4f, Vector2.zero, 0f, MainBossPlayer.Ins.LayerPlayer);
		}
		else
		{
			temp = PoolManager.Pools["Effect"].Spawn(EffectDanhthuong, transform.position + new Vector3(-2f, 1f, 0f), Quaternion.identity).gameObject;
			temp2 = PoolManager.Pools["Effect"].Spawn(EffectDanhthuong, transform.position + new Vector3(0f, 1f, 0f), Quaternion.identity).gameObject;
			temp.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
			temp2.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
			target = Physics2D.CircleCast(transform.position + new Vector3(-1f, 1f, 0f), 4f, Vector2.zero, 0f, MainBossPlayer.Ins.LayerPlayer);
		}
		if (target.collider != null)
		{
			MainBossPlayer.Ins.XuLyMau(-0.3f);
		}
		yield return new WaitForSeconds(0.5f);
		PoolManager.Pools["Effect"].Despawn(temp.transform);
		PoolManager.Pools["Effect"].Despawn(temp2.transform);
		if (!ManagerControllBoss.Instance._check_win)
		{
			skeleton.loop = true;
			skeleton.AnimationName = Stand;
		}
		// attack stays true 1.2 seconds after the Stand animation returns, so the boss holds still
		// about 2.8 seconds in all.
		yield return new WaitForSeconds(1.2f);
		attack = false;
	}

	private IEnumerator AttackBomBang()
	{
		// If the player is airborne the coroutine ends at once and this turn has no attack.
		if (MainBossPlayer.Ins._isGround)
		{
			attack = true;
			skeleton.loop = false;
			skeleton.AnimationName = skill2;
			// The target is taken once, 1 unit under the player, so all three bombs land where the
			// player stood when the attack began, 0.4 seconds apart.
			Vector3 post = MainBossPlayer.Ins.pos_Player + new Vector3(0f, -1f, 0f);
			GameObject temp = PoolManager.Pools["poolboss"].Spawn(wariningn, post, Quaternion.identity).gameObject;
			temp.transform.localScale = Vector3.one;
			yield return new WaitForSeconds(0.4f);
			PoolManager.Pools["poolboss"].Spawn(waterbomb, post, Quaternion.identity);
			yield return new WaitForSeconds(0.4f);
			PoolManager.Pools["poolboss"].Spawn(waterbomb, post, Quaternion.identity);
			yield return new WaitForSeconds(0.4f);
			PoolManager.Pools["poolboss"].Spawn(waterbomb, post, Quaternion.identity);
			PoolManager.Pools["poolboss"].Despawn(temp.transform);
			if (!ManagerControllBoss.Instance._check_win)
			{
				skeleton.loop = true;
				skeleton.AnimationName = Stand;
			}
			yield return new WaitForSeconds(0.4f);
			attack = false;
		}
	}

	/// <summary>
	/// Like AttackBomBang, but three half-size warnings at the target and 6 units either side, then
	/// three waterbomb2 at once after 0.8 seconds.
	/// </summary>
	private IEnumerator AttackBomBang2()
	{
		if (MainBossPlayer.Ins._isGround)
		{
			attack = true;
			skeleton.loop = false;
			skeleton.AnimationName = skill1;
			Vector3 post = MainBossPlayer.Ins.pos_Player + new Vector3(0f, -1f, 0f);
			GameObject temp = PoolManager.Pools["poolboss"].Spawn(wariningn, post, Quaternion.identity).gameObject;
			temp.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			GameObject temp2 = PoolManager.Pools["poolboss"].Spawn(wariningn, post + Vector3.right * 6f, Quaternion.identity).gameObject;
			temp2.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			GameObject temp3 = PoolManager.Pools["poolboss"].Spawn(wariningn, post + Vector3.left * 6f, Quaternion.identity).gameObject;
			temp3.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			yield return new WaitForSeconds(0.8f);
			PoolManager.Pools["poolboss"].Spawn(waterbomb2, post + Vector3.right * 6f, Quaternion.identity);
			PoolManager.Pools["poolboss"].Spawn(waterbomb2, post + Vector3.left * 6f, Quaternion.identity);
			PoolManager.Pools["poolboss"].Spawn(waterbomb2, post, Quaternion.identity);
			yield return new WaitForSeconds(0.4f);
			PoolManager.Pools["poolboss"].Despawn(temp.transform);
			PoolManager.Pools["poolboss"].Despawn(temp2.transform);
			PoolManager.Pools["poolboss"].Despawn(temp3.transform);
			if (!ManagerControllBoss.Instance._check_win)
			{
				skeleton.loop = true;
				skeleton.AnimationName = Stand;
			}
			yield return new WaitForSeconds(0.5f);
			attack = false;
		}
	}

	/// <summary>
	/// For 3 seconds the camera is offset randomly up to shake units on x and y. The damper stays 1
	/// until 75 percent, then falls to 0; at 2.7 seconds, 4 times 0.9 minus 3 is 0.6, so the damper
	/// is 0.4. The start position is restored at the end.
	/// </summary>
	private IEnumerator Shake(float shake)
	{
		float elapsed = 0f;
		Vector3 originalCamPos = Camera.main.transform.position;
		while (elapsed < 3f)
		{
			elapsed += Time.deltaTime;
			float percentComplete = elapsed / 3f;
			float damper = 1f - Mathf.Clamp(4f * percentComplete - 3f, 0f, 1f);
			float x = Random.value * 2f - 1f;
			float y = Random.value * 2f - 1f;
			x *= shake * damper;
			y *= shake * damper;
			Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);
			yield return null;
		}
		Camera.main.transform.position = originalCamPos;
	}
}

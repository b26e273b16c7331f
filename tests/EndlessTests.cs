/*
 * Drives the endless-run mode end to end through the Play and Engine helpers: each test launches a
 * game, seeding saved values through the launch callback, then taps menu buttons, places pieces by
 * Id at map positions, and advances time with Wait or Engine.Step before checking texts, active
 * objects, PlayerPrefs and player fields. Run, Foes, Attack, Die and Buy bundle the sequences most
 * tests repeat. They share nothing but the game the latest launch started, and every test here
 * starts with such a launch, directly or through Run, before any tap or placement. Timer checks
 * are pinned to exact waits, so changing a wait shifts which side of a timeout a check falls on.
 */
using System;
using System.Linq;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The endless run, its quests and upgrades, small prefab behaviours and layout pieces.</summary>
public class EndlessTests
{
	/// <summary>
	/// These are properties, so each use looks the objects up again in whatever game the latest
	/// launch made.
	/// </summary>
	static PlayerController Player => PlayerController.Instance;
	static Transform Map => Play.Find("Map").transform;
	/// <summary>
	/// A snapshot of Map's children at the moment of reading; pieces laid later need a fresh read.
	/// </summary>
	static Transform[] Pieces => Enumerable.Range(0, Map.childCount).Select(Map.GetChild).ToArray();
	static float Mana => Play.Get<TopbarEndLess>("TopbarEndLess").ValueMana1;

	/// <summary>
	/// The level doubles as the random seed, so Lv1 always runs with seed 1 and Lv3 with seed 3,
	/// which keeps each level's layout the same from run to run.
	/// </summary>
	static void Run(int level = 1, Action savedGame = null)
	{
		Play.Launch(savedGame);
		// The seed is set after the launch, so whatever the launch draws at random does not shift
		// the run's sequence.
		UnityEngine.Random.InitState(level);
		Play.Tap("BtnMaplv");
		Play.Tap("Lv" + level);
	}

	/// <summary>n enemies (Id 1) just ahead, inside the basic attack's reach.</summary>
	static void Foes(int n)
	{
		// All n enemies share one spot, so a single swing reaches them all; KillTarget at level 2
		// places 39 this way and one Attack leaves "39" on the kill counter.
		for (int i = 0; i < n; i++) Play.Put(1, -2, 0);
	}

	/// <summary>One swing of the basic attack, and the 0.15 s until it lands.</summary>
	static void Attack()
	{
		Play.Tap("BtnAttack");
		// 0.2 s covers the 0.15 s before the hit, so kills and effects already show when this
		// returns.
		Play.Wait(0.2f);
	}

	/// <summary>Six traps on the player: 6 × 0.2 of health.</summary>
	static void Die()
	{
		// 6 × 0.2 = 1.2 is more than the full health of 1, so the player dies even after a partial
		// heal; 0.05 s lets the hits register.
		for (int i = 0; i < 6; i++) Play.Put(8, -6, -1);
		Play.Wait(0.05f);
	}

	static void Buy(string upgrade)
	{
		// BtnUpgrade is tapped before and after the purchase, and callers go straight on to
		// BtnMaplv.
		Play.Tap("BtnUpgrade");
		Play.Tap("Btn" + upgrade);
		Play.Tap("BtnUpgrade");
	}

	// ---- Select a level ----

	[Fact]
	public void SelectLevel_LaysFirstBatchAndStartsRun()
	{
		Run();
		// The first batch lays exactly 30 ItemBase pieces under Map.
		Assert.Equal(30, Pieces.Count(t => t.GetComponent<ItemBase>() != null));
		Assert.Equal("/30", Play.Text("TxtSlCountKill"));
		Assert.True(Play.Active("Background1(Clone)001"));
		Assert.Equal("1", Play.Text("TxtTime"));
		Assert.True(Play.Active("Easytouch") && Play.Active("Player"));
		Assert.False(Play.Active("PanelHome") || Play.Active("PanelButton"));
		float endMap = Play.Find("EndMap").transform.position.x;
		// For example, with EndMap at x 70 the batch's end reaches the camera after (70 − 20) / 5
		// = 10 s.
		float due = (endMap - 20) / 5;   // the camera (x 0) is 20 units from the batch's last piece
		Play.Wait(due - 0.1f);
		Assert.InRange(Map.position.x + 5 * (due - 0.1f), -0.2f, 0.2f);   // 5 units a second
		// Half a second past that point the next batch has been laid and EndMap has moved past x
		// 20.
		Play.Wait(0.5f);
		Assert.True(Play.Find("EndMap").transform.position.x > 20, "the next batch moves EndMap on");
		Play.NoErrors();
	}

	[Fact]
	public void SelectLevel_AfterALossRevivesThePlayer()
	{
		Run();
		Foes(1);
		Attack();
		Die();
		// After the loss the player goes home and picks the level again; health, kills, timer and
		// the run animation must all be reset, not carried over from the death.
		Play.Wait(1);
		Play.Tap("BtnLoseHome");
		Play.Wait(4);
		Play.Tap("BtnMaplv");
		Play.Tap("Lv1");
		Assert.False(Player.PlayerDie);
		Assert.Equal((1f, "0", "1"), (Player._mau, Play.Text("TxtCountKill"), Play.Text("TxtTime")));
		Assert.Equal("run", Play.Get<SkeletonAnimation>("Player").AnimationName);
	}

	[Fact]
	public void SelectLevel_AboveMaxLvDoesNothing()
	{
		// With max_lv 1, Lv2 is above the opened levels, so its tap leaves the level panel up and
		// starts no run.
		Play.Launch(() => PlayerPrefs.SetInt("max_lv", 1));
		Play.Tap("BtnMaplv");
		Play.Tap("Lv2");
		Assert.False(Play.Active("Easytouch"));
		Assert.True(Play.Active("PanelMaplv"));
	}

	[Theory]
	[InlineData(1, 30, 1)]
	[InlineData(2, 40, 2)]
	[InlineData(3, 55, 3)]
	[InlineData(4, 70, 4)]
	[InlineData(5, 100, 0)]
	public void KillTarget_WinsAtEachLevelsTarget(int level, int target, int winlv)
	{
		// max_lv 5 opens every level; winlv is saved as the level for levels 1 to 4 and as 0 for
		// level 5.
		Run(level, () => PlayerPrefs.SetInt("max_lv", 5));
		Assert.Equal("/" + target, Play.Text("TxtSlCountKill"));
		Assert.True(Play.Active("Background" + level + "(Clone)001"));
		Foes(target - 1);
		Attack();
		Assert.Equal((target - 1).ToString(), Play.Text("TxtCountKill"));
		Assert.False(Play.Active("Chuyencanh"));
		// The attack button is unusable for about a second after a swing (see
		// Controls_JumpTwiceAttackAndCastSkills), so this wait lets the final swing go through.
		Play.Wait(1);
		Foes(1);
		Attack();
		Assert.True(Play.Active("Chuyencanh"));
		Assert.Equal(winlv, PlayerPrefs.GetInt("winlv"));
	}

	// ---- Runner controls ----

	[Fact]
	public void Controls_JumpTwiceAttackAndCastSkills()
	{
		Run();
		Play.Wait(0.5f);
		var body = Play.Get<Rigidbody2D>("Player");
		// The ground height is read after 0.5 s, once the player has settled.
		float ground = Player.transform.position.y;
		Play.Tap("BtnJump");
		Play.Wait(0.2f);
		float once = Player.transform.position.y;
		Assert.True(once > ground + 1);
		Play.Tap("BtnJump");
		Play.Wait(0.2f);
		// The second jump in the air lifts the player at least 1.5 units above the first; the
		// third tap below leaves the body falling.
		Assert.True(Player.transform.position.y > once + 1.5f);
		Play.Wait(0.5f);
		Play.Tap("BtnJump");   // no third jump
		Assert.True(body.velocity.y < 0);
		Play.Wait(2);

		Foes(1);
		Play.Tap("BtnAttack");
		// Right after a swing the button refuses taps until its cooldown ends.
		Assert.Equal("BtnAttack: not touchable", Play.Do("tap BtnAttack"));
		Play.Wait(0.2f);
		Assert.Equal("1", Play.Text("TxtCountKill"));
		Assert.Equal(1, PlayerPrefs.GetInt("slenemy"));
		Assert.True(Play.Active("EffectMauEnemy(Clone)001"));
		Play.Wait(0.8f);
		// About a second after the tap the button's fill is back to 1, showing the cooldown is
		// over.
		Assert.Equal(1, Play.Get<Image>("BtnAttack").fillAmount);

		Play.Tap("BtnSkill1");
		Assert.True(Play.Active("EffectBaove"));
		Play.Tap("BtnSkill2");
		Assert.True(Play.Active("Rasengan(Clone)001"));
		// Full mana 1 less 0.3 for the shield and 0.3 for the rasengan leaves 0.4.
		Assert.Equal(0.4f, Mana, 1);
		Assert.Equal("BtnSkill1: not touchable", Play.Do("tap BtnSkill1"));
		Play.NoErrors();
	}

	[Theory]
	[InlineData(2, -2)]   // Id 2 is skipped
	[InlineData(1, 2)]    // out of reach
	public void Attack_SparesId2AndEnemiesOutOfReach(int id, float x)
	{
		Run();
		// Compared with Foes, which places Id 1 at x −2, one case changes only the Id and the
		// other only the distance.
		Transform foe = Play.Put(id, x, 0);
		Attack();
		Assert.True(foe.gameObject.activeInHierarchy);
		Assert.Equal("0", Play.Text("TxtCountKill"));
	}

	[Fact]
	public void Skill_NotCastWhenManaShort()
	{
		Run();
		// Mana goes 1 → 0.5 → 0.2, less than the 0.3 the second skill needs.
		Play.Tap("BtnSkill3");   // 0.5 of 1
		Play.Tap("BtnSkill1");   // 0.3 of 0.5
		// The short wait lets the skill icons update before the empty icon is read.
		Play.Wait(0.1f);
		Assert.Equal(0, Play.Get<Image>("BtnSkill2").fillAmount);   // 0.3 is more than is left
		float mana = Mana;
		Play.Tap("BtnSkill2");
		// Compared to 2 decimals because mana refills 0.001 a frame between the reads.
		Assert.Equal(mana, Mana, 2);
		Assert.Null(GameObject.Find("Rasengan(Clone)001"));
	}

	// ---- Pickups and hazards ----

	[Fact]
	public void Pickups_CoinSavedHealthAndManaRestoredToMax()
	{
		Run(1, () => PlayerPrefs.SetInt("coin", 7));
		// Both hits arrive in the same 0.05 s, leaving health 0.8 and mana 0.5.
		Play.Put(8, -6, -1);    // a trap: −0.2 health
		Play.Put(15, -6, -1);   // a mask: −0.5 mana
		Play.Wait(0.05f);
		Assert.Equal(0.8f, Player._mau, 3);
		Assert.Equal(0.5f, Player._mana, 3);
		// Id 10 is a coin (see Piece_GetInforRecordsItAndSetInforPutsItBack); with Ids 13 and 14
		// these raise the saved coins from 7 to 8 and restore health and mana to 1.
		Play.Put(10, -6, -1);
		Play.Put(13, -6, -1);
		Play.Put(14, -6, -1);
		Play.Wait(0.05f);
		Assert.Equal(8, PlayerPrefs.GetInt("coin"));
		Assert.Equal("8", Play.Text("TxtCoin"));
		Assert.Equal(1, Player._mau);
		Assert.Equal(1, Player._mana);
	}

	[Theory]
	[InlineData(8, false, 0.8f)]    // trap
	[InlineData(8, true, 1f)]
	[InlineData(7, false, 0.85f)]   // EnemyChong
	[InlineData(9, false, 0.8f)]    // fire
	[InlineData(16, false, 0.8f)]   // kunai
	[InlineData(16, true, 1f)]
	public void Hazards_CostHealthUnlessShielded(int id, bool shield, float health)
	{
		// A shield cast in the same frame blocks the trap and the kunai entirely; EnemyChong costs
		// 0.15 and the others 0.2.
		Run();
		if (shield) Play.Tap("BtnSkill1");
		Play.Put(id, -6, -1);
		Play.Wait(0.05f);
		Assert.Equal(health, Player._mau, 3);
	}

	[Fact]
	public void Melee_SwingsOnceAfterCheckinWhenNear()
	{
		Run();
		// An Id 4 enemy placed 10 units ahead has not hurt the player 2 s in, but has taken 0.25
		// by 4 s.
		Play.Put(4, 10, 0);
		Play.Wait(2);
		Assert.Equal(1, Player._mau);
		Play.Wait(2);
		Assert.Equal(0.75f, Player._mau, 3);
	}

	[Theory]
	[InlineData(3, "BulletPhitieu", false)]
	[InlineData(11, "BulletShuriken", false)]
	[InlineData(12, "BulletPhep", true)]
	public void Shooters_FireTheirBulletAtThePlayer(int id, string bullet, bool shield)
	{
		Run();
		if (shield) Play.Tap("BtnSkill1");
		Play.Put(id, 4, 0);
		// Frames are stepped one at a time, up to a second, so the bullet is caught just after it
		// appears and before it moves far.
		for (int frame = 0; frame < 60 && Play.Find(bullet + "(Clone)001") == null; frame++) Engine.Step();   // it fires 0.3 s in
		Transform shot = Play.Find(bullet + "(Clone)001").transform;
		// The aim is the player's posplayer offset by (5.5, 2); only the direction is compared, as
		// the slope y / x to 2 decimals, not the speed.
		Vector2 aim = (Vector2)Player.posplayer + new Vector2(5.5f, 2) - (Vector2)shot.position;
		Vector2 velocity = shot.GetComponent<Rigidbody2D>().velocity;
		Assert.Equal(aim.y / aim.x, velocity.y / velocity.x, 2);
		Play.Wait(1);
		Assert.Equal(shield ? 1 : 0.8f, Player._mau, 3);
		// One shot per shooter: no second clone within the following second.
		Assert.Null(Play.Find(bullet + "(Clone)002"));
	}

	[Fact]
	public void Enemies_FloatUntilCheckinFallThenCheckoutReturnsThem()
	{
		Run();
		// Placed 12 units ahead, the enemy holds y 0 for 0.3 s and falls by 0.9 s.
		Transform foe = Play.Put(1, 12, 0);
		Play.Wait(0.3f);
		Assert.Equal(0, foe.position.y);
		Play.Wait(0.6f);
		Assert.True(foe.position.y < -0.1f);
		Play.Wait(4.5f);
		Assert.False(foe.gameObject.activeInHierarchy);
		// After about 5.4 s it is inactive and back under the "enemy" object, not under Map.
		Assert.Equal(Play.Find("enemy").transform, foe.parent);
	}

	[Theory]
	[InlineData("BtnSkill2")]   // rasengan
	[InlineData("BtnSkill3")]   // untill
	public void ThrownWeapons_KillEnemies(string skill)
	{
		Run();
		// One unit ahead, so both thrown weapons reach it within 0.6 s and each counts as one
		// kill.
		Transform foe = Play.Put(1, 1, 0);
		Play.Tap(skill);
		Play.Wait(0.6f);
		Assert.False(foe.gameObject.activeInHierarchy);
		Assert.Equal("1", Play.Text("TxtCountKill"));
	}

	// ---- Win ----

	[Theory]
	[InlineData(0, "bgBoss")]
	[InlineData(1, "bgEnless")]
	public void Win_SavesLevelThenBossModeAfter3s(int sound, string music)
	{
		// With sound 0 the boss music becomes the clip and plays; with sound 1 the clip stays
		// bgEnless and is not playing.
		Run(1, () => PlayerPrefs.SetInt("sound", sound));
		Foes(30);
		Attack();
		Assert.Equal(1, PlayerPrefs.GetInt("winlv"));
		Assert.True(Play.Active("Chuyencanh"));
		Assert.False(Play.Active("Easytouch"));
		// The switch to boss mode happens between 2.7 s and 3.1 s after the winning swing.
		Play.Wait(2.7f);
		Assert.False(Play.Active("ManBoss"));
		Play.Wait(0.4f);
		Assert.True(Play.Active("ManBoss"));
		Assert.False(Play.Active("ManEnless"));
		Assert.Equal(music, SoundManagerController.Instance.BackgroundSound.clip.name);
		Assert.Equal(sound == 0, SoundManagerController.Instance.BackgroundSound.isPlaying);
	}

	// ---- Lose, pause and revive ----

	[Fact]
	public void Lose_DieAnimationThenPanelWithCoinTimeKills()
	{
		Run(1, () => PlayerPrefs.SetInt("coin", 5));
		Foes(2);
		Attack();
		// The 2.1 s wait makes the run's timer show 2 at death, next to the 2 kills.
		Play.Wait(2.1f);
		Die();
		Assert.Equal("die", Play.Get<SkeletonAnimation>("Player").AnimationName);
		Assert.False(Play.Active("PanelLose"));
		Play.Wait(1);
		Assert.True(Play.Active("PanelLose"));
		Assert.False(Play.Active("Easytouch"));
		// The lose panel stops time, so later waits in such a test move nothing until a button
		// restarts it.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(("5", "2", "2"), (Play.Text("TxtCoinLose"), Play.Text("TxtTimeLose"), Play.Text("TxtKillLose")));
		Assert.Equal(1, PlayerPrefs.GetInt("pDie"));
	}

	[Fact]
	public void ReviveAd_OfferedOnlyOnFirstDeath()
	{
		Run();
		Foes(1);
		Attack();
		// The output printed during the death and the following second holds the interstitial
		// request the lose panel makes.
		string lost = Play.Printed(() => { Die(); Play.Wait(1); });
		Assert.True(Play.Active("BtnAdsVideo"));
		Assert.Contains("AdMob: interstitial requested ca-app-pub-0000000000000000/2222222222", lost);
		// Watching the offer displays that interstitial and requests another, then revives the
		// player at full health with the kill kept.
		string revived = Play.Printed("tap BtnAdsVideo");
		Assert.Contains("AdMob: interstitial displayed", revived);   // the one the lose panel requested
		Assert.Contains("AdMob: interstitial requested ca-app-pub-0000000000000000/3333333333", revived);
		Assert.False(Play.Active("PanelLose"));
		Assert.True(Play.Active("Easytouch"));
		Assert.Equal((1f, "1"), (Player._mau, Play.Text("TxtCountKill")));
		Play.Wait(0.5f);
		// A second death in the same run offers no revive; BtnRestart gives the offer back.
		Die();
		Play.Wait(1);
		Assert.True(Play.Active("PanelLose"));
		Assert.False(Play.Active("BtnAdsVideo"));
		Play.Tap("BtnRestart");   // two lives again
		Play.Wait(0.5f);
		Die();
		Play.Wait(1);
		Assert.True(Play.Active("BtnAdsVideo"));
	}

	[Fact]
	public void Pause_FreezesRunContinueResumesHomeClears()
	{
		Run();
		Play.Wait(1);
		Play.Tap("BtnPause");
		Assert.True(Play.Active("PanelPause"));
		Assert.False(Play.Active("Easytouch"));
		// While paused, Map keeps its x through a full second; after continue it moves the usual 5
		// units in one.
		float x = Map.position.x;
		Play.Wait(1);
		Assert.Equal(x, Map.position.x);
		Play.Tap("BtnContinue");
		Play.Wait(1);
		Assert.InRange(Map.position.x - (x - 5), -0.2f, 0.2f);
		Play.Tap("BtnPause");
		Play.Tap("BtnPauseHome");
		Assert.True(Play.Active("PanelHome") && Play.Active("PanelButton"));
		Assert.False(Play.Active("PanelPause") || Play.Active("Easytouch"));
		// Going home from the pause restores timeScale 1 and empties both pools; "backgroud" is
		// the pool's name as spelled in the game.
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(PoolManager.Pools["enemy"].Spawned);
		Assert.Empty(PoolManager.Pools["backgroud"].Spawned);
	}

	[Theory]
	[InlineData(true)]    // dead
	[InlineData(false)]   // won
	public void Pause_RefusedOnceDeadOrWon(bool dead)
	{
		Run();
		// Either end state blocks the pause, so the panel never opens over the lose or win
		// sequence.
		if (dead) Die(); else { Foes(30); Attack(); }
		Play.Tap("BtnPause");
		Assert.False(Play.Active("PanelPause"));
	}

	// ---- Quests ----

	[Fact]
	public void Quests_ShowProgressAndClaimPaysRaisesTierSavesTexts()
	{
		Play.Launch(() =>
		{
			PlayerPrefs.SetInt("slenemy", 37);
			PlayerPrefs.SetInt("pDie", 3);
			PlayerPrefs.SetInt("winlv", 1);
			PlayerPrefs.SetInt("coin", 10);
		});
		Play.Tap("BtnQuest");
		// The exact texts, double spaces included, are what the quest rows show.
		Assert.Equal("Kill  37 /100  enemy", Play.Text("Quest2Text"));
		Assert.Equal("Be  defeated  3/20  times", Play.Text("Quest4Text"));
		Assert.False(Play.Active("Quest2Mark"));
		// The first claim pays 100 coins (10 → 110), moves quest_quest_winlv to 1 and shows the
		// next tier's text and reward.
		Play.Tap("Quest0Mark");   // pays the reward it shows
		Assert.Equal(110, PlayerPrefs.GetInt("coin"));
		Assert.Equal("110", Play.Text("TxtCoinBg"));
		Assert.Equal(1, PlayerPrefs.GetInt("quest_quest_winlv"));
		Assert.False(Play.Active("Quest0Mark"));
		Assert.Equal("Pass  the  dungeon  run", Play.Text("Quest0Text"));
		Assert.Equal("Reward:  200  coins", PlayerPrefs.GetString("nv0_2"));
	}

	// After a claim the kill and defeat rows still count on.
	[Fact]
	public void Quests_CountOnAfterAClaim()
	{
		Play.Launch(() => { PlayerPrefs.SetInt("slenemy", 100); PlayerPrefs.SetInt("pDie", 20); });
		Play.Tap("BtnQuest");
		Play.Tap("Quest2Mark");
		Play.Tap("Quest4Mark");
		// Claiming at 100 kills and 20 defeats moves the targets to 500 and 50 without resetting
		// the counts; one kill and one death then show 101 and 21.
		Assert.Equal(("Kill  100 / 500  enemy", "Be  defeated  20/50  times"), (Play.Text("Quest2Text"), Play.Text("Quest4Text")));
		Play.Tap("BtnQuest");
		Play.Tap("BtnMaplv");
		Play.Tap("Lv1");
		Foes(1);
		Attack();
		Die();
		Play.Wait(1);
		Play.Tap("BtnLoseHome");
		Play.Tap("BtnQuest");
		Assert.Equal(("Kill  101 / 500  enemy", "Be  defeated  21/50  times"), (Play.Text("Quest2Text"), Play.Text("Quest4Text")));
	}

	[Theory]
	[InlineData(0, "winlv", 2, "quest_quest_winlv", 1, 200)]
	[InlineData(1, "killboss", 1, "quest_killboss", 0, 400)]
	[InlineData(2, "slenemy", 500, "quest_kill", 1, 250)]
	[InlineData(3, "coin", 1000, "quest_coin", 1, 500)]
	[InlineData(3, "coin", 5000, "quest_coin", 3, 2000)]
	[InlineData(4, "pDie", 20, "quest_pDie", 0, 100)]
	public void QuestClaim_PaysAtThresholdNotBelow(int quest, string counter, int threshold, string tierKey, int tier, int reward)
	{
		string mark = "Quest" + quest + "Mark";
		// Each value gets its own launch: one below the threshold hides the claim mark, the
		// threshold shows it, and the second launch stays up for the claim.
		foreach (int value in new[] { threshold - 1, threshold })
		{
			Play.Launch(() => { PlayerPrefs.SetInt(counter, value); PlayerPrefs.SetInt(tierKey, tier); });
			Play.Tap("BtnQuest");
			Assert.Equal(value == threshold, Play.Active(mark));
		}
		// For the coin quest the counter is the coin count itself, so with tier 3 and 5000 coins
		// the claim leaves 7000.
		int coin = PlayerPrefs.GetInt("coin");
		Play.Tap(mark);
		Assert.Equal(coin + reward, PlayerPrefs.GetInt("coin"));
		Assert.Equal(tier + 1, PlayerPrefs.GetInt(tierKey));
	}

	// ---- Endless upgrades ----

	[Fact]
	public void Upgrades_ChargeDoublePriceAndLevelUp()
	{
		Play.Launch(() => PlayerPrefs.SetInt("coin", 1000));
		Play.Tap("BtnUpgrade");
		Play.Tap("BtnAddMau");
		// 1000 − 300 = 700; the next health price doubles to 600 and the row shows level 1 and a
		// +20 gain.
		Assert.Equal(("700", "600", "lv. 1", "(  +  20  )"), (Play.Text("TxtCoinBg"), Play.Text("TxtAddMau"), Play.Text("LevelAddMau"), Play.Text("TxtUpgradeMau")));
		Play.Tap("BtnAddMana");
		// After the mana upgrade 400 coins remain: too few for the 600 health price, enough for
		// the 200 shield time.
		Assert.Equal(400, PlayerPrefs.GetInt("coin"));
		Assert.False(Play.Get<Button>("BtnAddMau").interactable);
		Assert.True(Play.Get<Button>("BtnTimeBaove").interactable);
	}

	[Theory]
	[InlineData("TimeBaove", 200)]
	[InlineData("GiamHcBaove", 200)]
	[InlineData("GiamHcPhitieu", 250)]
	[InlineData("GiamHcUntill", 350)]
	public void Upgrade_OffWhenShortBoughtWithExactPrice(string upgrade, int price)
	{
		Play.Launch(() => PlayerPrefs.SetInt("coin", price - 1));
		Play.Tap("BtnUpgrade");
		Assert.Equal("Btn" + upgrade + ": not interactable", Play.Do("tap Btn" + upgrade));
		// The coins are written straight to the prefs, then BtnUpgrade is tapped twice before the
		// buy, which then succeeds at exactly the price, leaving 0.
		PlayerPrefs.SetInt("coin", price);
		Play.Tap("BtnUpgrade");
		Play.Tap("BtnUpgrade");
		Play.Tap("Btn" + upgrade);
		Assert.Equal(0, PlayerPrefs.GetInt("coin"));
		Assert.Equal((2 * price).ToString(), Play.Text("Txt" + upgrade));
		Assert.Equal("lv. 1", Play.Text("Level" + upgrade));
	}

	// The prices shown before a first purchase are those charged.
	[Fact]
	public void UpgradePrices_ShownAsChargedBeforeFirstPurchase()
	{
		Play.Launch(() => PlayerPrefs.SetInt("coin", 320));
		Play.Tap("BtnUpgrade");
		string[] shown = new[] { "AddMau", "AddMana", "TimeBaove", "GiamHcBaove", "GiamHcPhitieu", "GiamHcUntill" }.Select(u => Play.Text("Txt" + u)).ToArray();
		// With 320 coins every price up to 300 can be bought; the 350 one is refused.
		Assert.Equal(new[] { "300", "300", "200", "200", "250", "350" }, shown);
		Assert.False(Play.Get<Button>("BtnGiamHcUntill").interactable);
	}

	// Health max is read when the player wakes, at launch: the next launch, with the save kept, has it,
	// and does not download the settings again.
	[Fact]
	public void HealthUpgrade_RaisesMaxAfterRelaunchWithSaveKept()
	{
		Play.Launch(() => PlayerPrefs.SetInt("coin", 300));
		Play.Wait(0.1f);
		Buy("AddMau");
		// The stored download time is set two days back, and the relaunch must neither print the
		// download message nor change that value.
		string fetched = DateTime.Now.AddDays(-2).ToString();
		PlayerPrefs.SetString("DateTimeAffer", fetched);
		string printed = Play.Printed(() => { Host.Launch(); Play.Wait(0.1f); });
		Assert.DoesNotContain("thay doi data", printed);
		Assert.Equal(fetched, PlayerPrefs.GetString("DateTimeAffer"));
		Assert.Contains("AdMob: banner created", printed);
		Play.Tap("BtnMaplv");
		Play.Tap("Lv1");
		Play.Put(8, -6, -1);
		Play.Wait(0.05f);
		// Health max is 1.2 after the upgrade: the trap's 0.2 leaves 1, and the bar shows 1 / 1.2
		// ≈ 0.833.
		Assert.Equal(1f, Player._mau, 3);
		Assert.Equal(1 / 1.2f, Play.Get<TopbarEndLess>("TopbarEndLess").ValueHealth1, 3);
	}

	// A shield cast again while it is up lasts its full time from the new cast.
	[Fact]
	public void Shield_CastAgainWhileUpLastsFromTheNewCast()
	{
		// With the shield's cooldown set to 2 s, the second cast at 2.5 s comes while the 3 s
		// shield is still up; it must then last until 5.5 s, so it shows at 4.5 s and is gone at
		// 5.6 s.
		Run(1, () => PlayerPrefs.SetFloat("timehcbaove", 2));
		Play.Tap("BtnSkill1");
		Play.Wait(2.5f);
		Play.Tap("BtnSkill1");
		Play.Wait(2);
		Assert.True(Play.Active("EffectBaove"));
		Play.Wait(1.1f);
		Assert.False(Play.Active("EffectBaove"));
	}

	// After the shield-time upgrade the shield lasts 4 s, not 3.
	[Fact]
	public void ShieldTimeUpgrade_ShieldLasts4s()
	{
		Play.Launch(() => PlayerPrefs.SetInt("coin", 200));
		Buy("TimeBaove");
		Play.Tap("BtnMaplv");
		Play.Tap("Lv1");
		Play.Tap("BtnSkill1");
		// At 3.5 s a 3 s shield would be gone; here it is up and still blocks the trap, and by
		// 4.05 s it is gone.
		Play.Wait(3.5f);
		Assert.True(Play.Active("EffectBaove"));
		Play.Put(8, -6, -1);
		Play.Wait(0.05f);
		Assert.Equal(1, Player._mau);
		Play.Wait(0.5f);
		Assert.False(Play.Active("EffectBaove"));
	}

	// A first cooldown purchase lowers the cooldown in force by 1 s.
	[Theory]
	[InlineData("GiamHcBaove", 200, "BtnSkill1", 7)]
	[InlineData("GiamHcPhitieu", 250, "BtnSkill2", 5)]
	[InlineData("GiamHcUntill", 350, "BtnSkill3", 7)]
	public void CooldownUpgrade_LowersCooldownBy1sInNextRun(string upgrade, int price, string skill, float cooldown)
	{
		Play.Launch(() => PlayerPrefs.SetInt("coin", price));
		Buy(upgrade);
		Play.Tap("BtnMaplv");
		Play.Tap("Lv1");
		Play.Tap(skill);
		// Cooldowns drop to 7, 5 and 7 s: 0.2 s before the end the skill refuses taps, 0.1 s after
		// it is full and takes touches again.
		Play.Wait(cooldown - 0.2f);
		Assert.Equal(skill + ": not touchable", Play.Do("tap " + skill));
		Play.Wait(0.3f);
		Assert.Equal(1, Play.Get<Image>(skill).fillAmount);
		Assert.True(Play.Get<Image>(skill).raycastTarget);
	}

	// ---- Small behaviours on prefabs ----

	[Fact]
	public void Effects_DespawnAfterOneSecond()
	{
		Run();
		Foes(1);
		Attack();
		// Both effects are shown after the 0.2 s of Attack; the checks at 1.1 s and 1.3 s fit a
		// one-second life counted from the tap for one and from the hit 0.15 s later for the
		// other.
		Assert.True(Play.Active("EffectDanhthuong(Clone)001") && Play.Active("EffectMauEnemy(Clone)001"));
		Play.Wait(0.9f);
		Assert.False(Play.Active("EffectDanhthuong(Clone)001"));
		Assert.True(Play.Active("EffectMauEnemy(Clone)001"));
		Play.Wait(0.2f);
		Assert.False(Play.Active("EffectMauEnemy(Clone)001"));
	}

	[Fact]
	public void CloudDriftsShurikenSpinsTopbarEasesAndRefills()
	{
		Run();
		Vector3 cloud = Play.Find("Cloud").transform.position;
		float spin = Play.Find("Shuriken").transform.localEulerAngles.z;
		Play.Tap("BtnSkill1");
		Play.Put(8, -6, -1);
		// Eleven frames: the cloud moves 0.5 units a second, the shuriken turns 4 degrees a frame,
		// and mana refills from 0.7 to 0.711.
		Play.Wait(10 / 60f);   // 11 frames with the tap's
		Assert.Equal(cloud.x - 0.5f * 11 / 60f, Play.Find("Cloud").transform.position.x, 3);
		Assert.Equal((spin + 4 * 11) % 360, Play.Find("Shuriken").transform.localEulerAngles.z, 1);
		var bar = Play.Get<TopbarEndLess>("TopbarEndLess");
		Assert.Equal(0.7f + 0.001f * 11, bar.ValueMana1, 3);
		// The shown bar eases down from 1 toward the value, so it lies strictly between them after
		// 11 frames and matches to a decimal after 3 s more.
		float mana = bar.Mana1.fillAmount;
		Assert.True(mana < 1 && mana > 0.7f + 0.01f);
		Play.Wait(3);
		Assert.Equal(bar.ValueMana1, bar.Mana1.fillAmount, 1);
	}

	[Fact]
	public void ThanhChan_FreesAKunaiItMeets()
	{
		Run();
		// A kunai placed just ahead under Map is released from Map, its parent null, within 0.05 s
		// of the attack tap.
		Transform kunai = PoolManager.Pools["enemy"].Spawn(Play.Find("BulletPhitieu").transform, new Vector3(-4.5f, 1, 0), Quaternion.identity);
		kunai.SetParent(Map);
		Play.Tap("BtnAttack");
		Play.Wait(0.05f);
		Assert.Null(kunai.parent);
	}

	[Fact]
	public void SkillPreviewShield_Lasts3sAfterLatestTap()
	{
		Play.Launch();
		Play.Tap("BtnUpgrade");
		Play.Tap("BtnUpgradeBoss");
		// The second tap at 2 s restarts the 3 s preview: still shown at 4.5 s, gone at 5.1 s.
		Play.Tap("Option0");
		Play.Wait(2);
		Play.Tap("Option0");
		Play.Wait(2.5f);
		Assert.True(Play.Active("PreviewBaove"));
		Play.Wait(0.6f);
		Assert.False(Play.Active("PreviewBaove"));
	}

	[Fact]
	public void BossModePieces_AnchorOnGround0DestroyFollowAndEase()
	{
		Run();
		Foes(30);
		Attack();
		// 30 kills win the run and 3 s later boss mode is up, so the pool and the boss pieces
		// exist.
		Play.Wait(3);
		var pool = PoolManager.Pools["poolboss"];
		Transform spike = pool.Spawn(Play.Find("ShukakuSandSpike").transform, new Vector3(-3, 4, 0), Quaternion.identity);
		Play.Wait(0.05f);
		// Spawned 4 units up, the spike settles on y −2 within 0.05 s and is destroyed 2 s later,
		// which the null check sees.
		Assert.Equal(-2, spike.position.y, 3);   // the top of Ground0
		Play.Wait(2);
		Assert.True(spike == null);
		// The player runs right and throws a shuriken at the boss: the camera follows, the boss bar eases down.
		Transform hero = Play.Find("PlayerBoss").transform, cam = Play.Find("CameraFollow").transform;
		float start = hero.position.x;
		Play.Do("press BtnRight");
		Play.Wait(0.3f);
		Play.Do("release BtnRight");
		// The second boss slot holds the shuriken with the default choices, so it hurts the boss
		// from range.
		Play.Tap("BossSkill2");
		Play.Wait(2);
		var bars = Play.Get<TopbarBoss>("TopbarBoss");
		Assert.True(hero.position.x > start + 1 && bars.ValueHealth2 < 1);
		// The camera keeps the player's x to one decimal, and the boss bar's fill has eased to its
		// value.
		Assert.Equal(hero.position.x, cam.position.x, 1);
		Assert.Equal(bars.ValueHealth2, bars.Health2.fillAmount, 2);
	}

	// ---- Layout pieces ----

	[Fact]
	public void Layout_RepeatsAfterTheLengthLaid()
	{
		Run();
		// lengOfMap stays 0 until the last batch is laid, so up to 20 s are waited for it.
		for (int s = 0; s < 20 && ManagerController.lengOfMap == 0; s++) Play.Wait(1);   // the last batch is laid
		float laid = ManagerController.lengOfMap;
		Assert.True(laid > 60);
		// Up to 20 s more are waited for isEndMap to turn false, the point at which the layout
		// repeats.
		for (int s = 0; s < 40 && ManagerController.Ins.isEndMap; s++) Play.Wait(0.5f);   // the camera nears its end
		// Every layout starts with ground at x 0 and 3: the second lies 3 units past the length laid.
		Assert.Contains(Pieces, t => t.GetComponent<Ground>() != null && t.localPosition == new Vector3(laid + 3, -3, 0));
		Play.NoErrors();
	}

	[Fact]
	public void Piece_GetInforRecordsItAndSetInforPutsItBack()
	{
		Run();
		ItemBase piece = Play.Put(10, 2.5f, -1).GetComponent<ItemBase>();
		SaveInfor info = piece.GetInfor();
		Assert.Equal((10, "coin", "2.5,-1,0"), (info.Id, info.Type, info.ToDo));
		ItemBase copy = Play.Put(10, 0, 0).GetComponent<ItemBase>();
		copy.SetInfor(info);   // on the first pass nothing is laid before it
		// SetInfor moves a second coin from x 0 to the recorded position.
		Assert.True(copy.transform.localPosition == new Vector3(2.5f, -1, 0));
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Boss skills, the boss list, the fight start, boss-mode controls, the bosses' attacks, and
/// the boss win and lose.</summary>
public class BossTests
{
	static BossBasic Boss => ManagerControllBoss.Instance.CurrentBoss;
	static MainBossPlayer Hero => MainBossPlayer.Ins;
	static float Dx => Boss.transform.position.x - Hero.transform.position.x;
	static string SpriteOf(string name) => Play.Get<Image>(name).sprite.name;
	static int Spawned(string prefab) => Engine.AllObjects.Count(o => o.activeInHierarchy && o.name.StartsWith(prefab + "(Clone)"));

	/// <summary>Steps frames until the condition holds, at most the given seconds; says whether it held.</summary>
	static bool Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			if (done()) return true;
			Engine.Step();
		}
		return done();
	}

	/// <summary>A saved game with stage lv open wins that stage's run from one kill short of its
	/// target, and 3 s later is in the boss fight.</summary>
	static void EnterBoss(int lv, Action saved = null)
	{
		Play.Launch(() => { PlayerPrefs.SetInt("max_lv", lv); saved?.Invoke(); });
		UnityEngine.Random.InitState(1);
		Play.Tap("BtnMaplv");
		Play.Tap("Lv" + lv);
		WinRun();
	}

	static void WinRun()
	{
		PlayerController.Instance.countKill = PlayerController.Instance.slCountKill - 1;
		Assert.True(Until(() => { Play.Do("tap BtnAttack"); return PlayerController.Instance._win_bool; }, 30));
		Play.Wait(3.1f);
		Assert.True(Play.Active("ManBoss") && !Play.Active("ManEnless"));
	}

	// ---- Boss skills ----

	// A skill a boss win opened (listopen 1) costs 200 coins: 199 is short, 200 is exactly enough.
	[Theory]
	[InlineData(199, false)]
	[InlineData(200, true)]
	public void BuyOpenedSkill_NeedsItsPrice(int coins, bool bought)
	{
		Play.Launch(() => { PlayerPrefs.SetInt("coin", coins); PlayerPrefs.SetString("listopen", "2,2,2,1,0,0"); });
		Play.Tap("BtnUpgrade");
		Play.Tap("BtnUpgradeBoss");
		Assert.Equal("lock", SpriteOf("Option3"));
		Assert.True(Play.Active("Option3Lock") && Play.Active("Option3Price"));
		Assert.Equal("Option4: not interactable", Play.Do("tap Option4"));
		Play.Tap("Option3");
		Assert.True(Play.Active("ImageBuy"));
		Play.Tap("BtnBuy");
		Assert.Equal(bought ? coins - 200 : coins, PlayerPrefs.GetInt("coin"));
		Assert.Equal(bought ? "2,2,2,2,0,0" : "2,2,2,1,0,0", PlayerPrefs.GetString("listopen"));
		Assert.Equal(bought ? "skill3" : "lock", SpriteOf("Option3"));
		Assert.Equal(!bought, Play.Active("Option3Lock") || Play.Active("ImageBuy"));
		Play.NoErrors();
	}

	[Fact]
	public void SkillSlots_ChosenSavedAndRestored()
	{
		Action saved = () => PlayerPrefs.SetString("listopen", "2,2,2,2,0,0");
		Play.Launch(saved);
		Play.Tap("BtnUpgrade");
		Play.Tap("BtnUpgradeBoss");
		Assert.Equal(new[] { "skill0", "skill1", "skill2" }, new[] { SpriteOf("Slot0"), SpriteOf("Slot1"), SpriteOf("Slot2") });
		Assert.Equal(new[] { "lock", "lock" }, new[] { SpriteOf("Option4"), SpriteOf("Option5") });
		Play.Tap("Slot1");
		Assert.Equal(Play.Get<RectTransform>("Slot1").anchoredPosition, Play.Get<RectTransform>("ImageChoosed").anchoredPosition);
		Play.Tap("Option3");
		Assert.Equal("skill3", SpriteOf("Slot1"));
		Assert.Equal(0.5f, Play.Get<Image>("Option3").color.a);
		Assert.Equal(1f, Play.Get<Image>("Option1").color.a);
		string chooses = PlayerPrefs.GetString("chooses");
		Assert.Equal("0,3,2", chooses);

		Play.Launch(() => { saved(); PlayerPrefs.SetString("chooses", chooses); });
		Play.Tap("BtnUpgrade");
		Play.Tap("BtnUpgradeBoss");
		Assert.Equal(new[] { "skill0", "skill3", "skill2" }, new[] { SpriteOf("Slot0"), SpriteOf("Slot1"), SpriteOf("Slot2") });
		Assert.Equal(0.5f, Play.Get<Image>("Option3").color.a);
		Play.NoErrors();
	}

	// ---- The boss list ----

	// Pages are 800 px (0.25 of the list): past 5% of a page moves one page, past half a page still
	// one, less than 5% springs back.
	[Theory]
	[InlineData(-200, 1)]
	[InlineData(-500, 1)]
	[InlineData(-30, 0)]
	[InlineData(200, 0)]
	public void BossList_DragSnapsPageByPage(int dx, int page)
	{
		Play.Launch();
		Play.Tap("BtnMaplv");
		Assert.Equal("", Play.Do("drag BossList " + dx));
		Play.Wait(1);
		Assert.Equal(page, Play.Get<ScrollSnap>("BossList").PageMoveTo);
		Assert.InRange(Play.Get<ScrollRect>("BossList").horizontalNormalizedPosition, page * 0.25f - 0.01f, page * 0.25f + 0.01f);
		Play.NoErrors();
	}

	[Theory]
	[InlineData(1, false, false, false)]
	[InlineData(2, true, false, false)]
	[InlineData(3, true, true, false)]
	[InlineData(4, true, true, true)]
	public void BossList_LockedBossesTintedBlack(int maxLv, bool open2, bool open3, bool open4)
	{
		Play.Launch(() => PlayerPrefs.SetInt("max_lv", maxLv));
		Play.Tap("BtnMaplv");
		ScrollSnap list = Play.Get<ScrollSnap>("BossList");
		Assert.Equal(new[] { open2, open3, open4 }.Select(o => o ? Color.white : Color.black), new[] { list.boss2.color, list.boss3.color, list.boss4.color });
		Play.NoErrors();
	}

	// ---- Each boss's fight, its four attacks and their damage ----

	// The attacks by the boss animation each starts ("a/b": either) and the damage of each of its
	// hits by tag (bsk1 .2, bboom .4, linhhon .1, luamatatabi .2, a strike .3); stepBack: the attack
	// whose fireballs land beyond a player standing at the boss's reach, so the player steps back.
	[Theory]
	[InlineData(1, "Shukaku", "0,1,2", "attackStand:.2 attackPunch:.3 bomvithu:.4 attackLook:.2", "")]
	[InlineData(2, "Matatabi", "3,4,5", "bomvithu:.4 skill3:.3 skill2:.2 skill1:.1", "")]
	[InlineData(3, "Ishobu", "5,0,3", "skill3:.3 skill2:.4 bomvithu:.4 skill1:.4", "")]
	[InlineData(4, "Songoku", "2,1,0", "skill3:.2 bomvithu:.4 jump/skill1:.2 skill2:.2", "skill2")]
	public void BossFight_SpawnsByStageAndEachAttackHurts(int lv, string boss, string chooses, string attacks, string stepBack)
	{
		EnterBoss(lv, () =>
		{
			PlayerPrefs.SetString("listopen", "2,2,2,2,2,2");
			PlayerPrefs.SetString("chooses", chooses);
			PlayerPrefs.SetFloat("upgrade_mau_max", 50); // health to outlast the whole cycle
		});
		Assert.Equal(boss + "(Clone)001", Boss.name);
		Assert.True(Boss.gameObject.activeInHierarchy);
		Assert.Equal(new[] { "Bgboss" + lv + "(Clone)001" }, Engine.AllObjects.Where(o => o.activeInHierarchy && o.name.StartsWith("Bgboss")).Select(o => o.name));
		Assert.Equal("avatar" + lv, SpriteOf("AvatarBoss"));
		foreach (string bar in new[] { "BossHealthBar", "BossManaBar", "BossEnemyHealthBar" })
			Assert.Equal(1f, Play.Get<Image>(bar).fillAmount);
		Assert.Equal(chooses.Split(',').Select(s => "skill" + s), new[] { SpriteOf("BossSkill1"), SpriteOf("BossSkill2"), SpriteOf("BossSkill3") });

		// The boss chases, then every attack runs on its timer; a drop of its hits' damage in an
		// attack's time (from its start to the next one's) is that attack reaching the player.
		string[][] kinds = attacks.Split(' ').Select(a => a.Split(':')[0].Split('/')).ToArray();
		float[] hits = attacks.Split(' ').Select(a => float.Parse(a.Split(':')[1], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		int Kind(string animation) => Array.FindIndex(kinds, k => k.Contains(animation));
		var hurt = new bool[4];
		int current = -1;
		string last = Boss.skeleton.AnimationName;
		float health = Hero._mau, nearest = Math.Abs(Dx);
		Until(() =>
		{
			string now = Boss.skeleton.AnimationName;
			if (now != last && Kind(now) >= 0 && Kind(last) < 0)
			{
				current = Kind(now);
				if (now == stepBack)
				{
					Play.Do("press BtnLeft");
					Play.Wait(0.25f);
					Play.Do("release BtnLeft");
				}
			}
			last = now;
			float lost = health - Hero._mau, n = current >= 0 ? lost / hits[current] : 0;
			if (lost > 0 && n >= 0.99f && Math.Abs(n - Math.Round(n)) < 0.01f) hurt[current] = true;
			health = Hero._mau;
			nearest = Math.Min(nearest, Math.Abs(Dx));
			return hurt.All(h => h);
		}, 60);
		Assert.Equal(new[] { true, true, true, true }, hurt);
		Assert.InRange(nearest, 0, 4.5f);
		Assert.False(ManagerControllBoss.Instance._check_lose);
		Play.NoErrors();
	}

	// Songoku's shake jitters the camera for 3 s at full strength until 2.25 s,
	// fades to nothing at 3 s and leaves the camera where it was.
	[Fact]
	public void SongokuShake_LastsThreeSecondsAndFades()
	{
		EnterBoss(4);
		const float amp = 0.08f; // the bomb attack's shake
		Vector3 before = default;
		Assert.True(Until(() => { if (Boss.skeleton.AnimationName == "bomvithu") return true; before = Camera.main.transform.position; return false; }, 5));
		var cam = new List<Vector3> { Camera.main.transform.position };
		for (int i = 0; i < 240; i++) { Engine.Step(); cam.Add(Camera.main.transform.position); }
		// cam[k]: k frames into the shake; jitter shows as jumps between frames.
		float Jump(int k) => (cam[k] - cam[k - 1]).magnitude;
		Assert.True(Enumerable.Range(125, 11).Max(Jump) > 0.3f * amp, "still shaking after 2 s");
		Assert.All(Enumerable.Range(172, 8), k => Assert.True((cam[k] - cam[180]).magnitude < 0.26f * amp, "damped near the end"));
		Assert.True((cam[180] - before).magnitude < 0.01f, "back where it was (the follow moves it 0.002 a frame)");
		Assert.All(Enumerable.Range(181, 59), k => Assert.True(Jump(k) < 0.01f, "no jitter after 3 s"));
		Play.NoErrors();
	}

	// ---- Boss-mode controls ----

	[Fact]
	public void BossControls_MoveJumpMeleeAndCameraInsideBackground()
	{
		EnterBoss(2, () => PlayerPrefs.SetFloat("upgrade_mau_max", 50));
		float x = Hero.transform.position.x, ground = Hero.transform.position.y, top = ground;
		Play.Tap("BtnBossJump");
		Play.Wait(0.3f);
		float first = Hero.transform.position.y;
		Assert.True(first > ground + 1 && !Hero._isGround);
		Play.Tap("BtnBossJump");
		Until(() => { top = Math.Max(top, Hero.transform.position.y); return Hero.GetComponent<Rigidbody2D>().velocity.y < 0; }, 1);
		Assert.InRange(top, first + 1, 5); // higher, and still in view
		Play.Tap("BtnBossJump"); // no third jump in the air
		Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.y < 0);
		Assert.True(Until(() => Hero._isGround, 2));
		Play.Wait(0.3f);
		Assert.InRange(Hero.transform.position.y, ground - 0.05f, ground + 0.05f);

		// Melee on a spirit of Matatabi's first attack (three spirits), once one comes within reach.
		Assert.True(Until(() => Spawned("LinhHon") == 3, 10));
		Func<GameObject> near = () => Engine.AllObjects.Where(o => o.activeInHierarchy && o.name.StartsWith("LinhHon(Clone)"))
			.OrderBy(o => ((Vector2)(o.transform.position - Hero.transform.position - new Vector3(1, 1))).magnitude)
			.FirstOrDefault(o => ((Vector2)(o.transform.position - Hero.transform.position - new Vector3(1, 1))).magnitude < 2.3f);
		Assert.True(Until(() => near() != null, 5));
		GameObject spirit = near();
		Play.Tap("BtnBossAttack");
		Assert.False(spirit.activeInHierarchy);
		Assert.Equal((2, 1), (Spawned("LinhHon"), Spawned("EffectNoLinhHon")));

		// Melee on the boss, once within reach (a swing holds the move buttons off for 0.25 s).
		Play.Wait(0.3f);
		Play.Do("press BtnRight");
		Until(() => Dx < 3, 2);
		Play.Do("release BtnRight");
		Assert.True(Hero.transform.position.x > x);
		Play.Wait(0.5f);
		float bossHealth = Boss._mauBoss;
		Play.Tap("BtnBossAttack");
		Assert.Equal(bossHealth - 0.02f, Boss._mauBoss, 4);
		Assert.Equal("BtnBossAttack: not touchable", Play.Do("tap BtnBossAttack")); // cooling down

		// Held left then right to the walls: the camera's view stays inside the 40 x 14 background
		// (give or take a boss's screen shake, at most 0.1).
		float halfWidth = 5 * 16f / 9f;
		Play.Wait(0.3f);
		foreach (var (button, wall) in new[] { ("BtnLeft", "pGiu"), ("BtnRight", "pGiu2") })
		{
			Play.Do("press " + button);
			for (int i = 0; i < 8 * 60; i++)
			{
				Engine.Step();
				Vector3 c = Camera.main.transform.position;
				Assert.InRange(Math.Abs(c.x) + halfWidth, 0, 20.1f);
				Assert.InRange(Math.Abs(c.y) + 5, 0, 7.1f);
			}
			Play.Do("release " + button);
			Assert.Equal(Play.Find(wall).transform.position.x, Hero.transform.position.x);
		}
		Assert.True(Camera.main.transform.position.x > 10, "the camera followed right");
		Play.NoErrors();
	}

	// The three slots cast their skills (0 shield, 1 shuriken, 2 ground slam, 3 clones, 4 dash,
	// 5 rasengan) for 0.3 mana each; with the mana spent a fourth cast is refused.
	[Theory]
	[InlineData("0,1,2")]
	[InlineData("3,5,4")]
	public void BossSkills_CastFromSlotsRefusedWhenManaShort(string chooses)
	{
		EnterBoss(1, () =>
		{
			PlayerPrefs.SetString("listopen", "2,2,2,2,2,2");
			PlayerPrefs.SetString("chooses", chooses);
			PlayerPrefs.SetFloat("upgrade_mau_max", 50);
		});
		Assert.True(Until(() => Math.Abs(Dx) <= 2, 6)); // Shukaku comes close
		var damage = new[] { 0, 0.15f, 0.1f, 0.15f, 0, 0.2f };
		var prefab = new[] { "", "PhiTieuBoss", "DamDat", "PhanThan", "EffectLuot", "RasenganBoss" };
		int[] skills = chooses.Split(',').Select(int.Parse).ToArray();
		for (int n = 1; n <= 3; n++)
		{
			int skill = skills[n - 1];
			float mana = Hero._mana, bossHealth = Boss._mauBoss, x = Hero.transform.position.x;
			Play.Tap("BossSkill" + n);
			Assert.Equal(mana - 0.3f, Hero._mana, 4);
			Assert.InRange(Play.Get<Image>("BossSkill" + n).fillAmount, 0, 0.05f); // cooling down
			if (skill == 0) Assert.True(Hero._baove_bool && Play.Active("BossBaove"));
			Play.Wait(2);
			if (skill > 0) Assert.NotEqual(0, Engine.AllObjects.Count(o => o.name.StartsWith(prefab[skill] + "(Clone)")));
			if (skill == 4) Assert.True(Hero.transform.position.x > x + 8, "dash");
			Assert.Equal(bossHealth - damage[skill], Boss._mauBoss, 4);
			Play.Wait(0.6f);
		}
		float left = Hero._mana;
		int made = Engine.AllObjects.Count(o => o.name.StartsWith(prefab[skills[0]] + "(Clone)"));
		Assert.InRange(ManagerControllBoss.Instance.Topbar.ValueMana1, 0, 0.3f);
		Assert.Equal(0, Play.Get<Image>("BossSkill1").fillAmount); // the empty icon
		Play.Tap("BossSkill1");
		Assert.Equal(left, Hero._mana);
		Assert.Equal(made, Engine.AllObjects.Count(o => o.name.StartsWith(prefab[skills[0]] + "(Clone)")));
		Assert.False(Hero._baove_bool || Play.Active("BossBaove"));
		Play.NoErrors();
	}

	// After the shield-time upgrade ("timebaove" 3 -> 4) the boss-mode
	// shield refuses damage for 4 s, not 3.
	[Fact]
	public void ShieldUpgrade_BossShieldLastsFourSeconds()
	{
		Play.Launch(() => PlayerPrefs.SetInt("coin", 200));
		Play.Tap("BtnUpgrade");
		Play.Tap("BtnTimeBaove");
		Assert.Equal(4f, PlayerPrefs.GetFloat("timebaove"));
		Play.Tap("BtnUpgrade");
		UnityEngine.Random.InitState(1);
		Play.Tap("BtnMaplv");
		Play.Tap("Lv1");
		WinRun();
		Assert.True(Until(() => Boss.skeleton.AnimationName == "attackStand", 6)); // the sand spikes, 1 s on
		Play.Tap("BossSkill1");
		Play.Wait(3.9f);
		Assert.True(Hero._baove_bool && Play.Active("BossBaove"));
		Assert.Equal(1f, Hero._mau);
		Play.Wait(0.2f);
		Assert.False(Hero._baove_bool || Play.Active("BossBaove"));
		Play.NoErrors();
	}

	// ---- Boss win and lose ----

	// The killing blow: the die animation, the next skill opened to buy (bosses 1-3), "max_lv" and
	// "killboss" raised to this boss (never lowered), the win panel and one ad, though clones cast
	// with the blow hit the boss after it; Next runs the next stage.
	[Theory]
	[InlineData(1, 1, 0, "2,2,2,0,0,0", 2, 1, "2,2,2,1,0,0", 40)]
	[InlineData(2, 2, 1, "2,2,2,1,0,0", 3, 2, "2,2,2,1,1,0", 55)]
	[InlineData(3, 3, 2, "2,2,2,2,1,0", 4, 3, "2,2,2,2,1,1", 70)]
	[InlineData(4, 4, 3, "2,2,2,2,2,2", 5, 4, "2,2,2,2,2,2", 100)]
	[InlineData(1, 4, 3, "2,2,2,2,1,0", 4, 3, "2,2,2,2,1,0", 40)]
	public void BossWin_OpensSkillRaisesProgressAndNextRunsNextStage(int lv, int maxLv, int killBoss, string open,
		int newMaxLv, int newKillBoss, string newOpen, int nextTarget)
	{
		EnterBoss(lv, () => { PlayerPrefs.SetInt("max_lv", maxLv); PlayerPrefs.SetInt("killboss", killBoss); PlayerPrefs.SetString("listopen", open); PlayerPrefs.SetString("chooses", "3,1,2"); });
		Play.Do("press BtnRight");
		Assert.True(Until(() => Dx < 3, 3));
		Play.Do("release BtnRight");
		Play.Wait(0.3f);
		Boss._mauBoss = 0.02f; // one blow from the end
		bool ready = AdMobAndroid.isInterstitalReady();
		string won = Play.Printed(() => { Play.Tap("BossSkill1"); Play.Tap("BtnBossAttack"); Play.Wait(0.1f); });
		Assert.Equal(("die", false, 0.2f), (Boss.skeleton.AnimationName, Boss.skeleton.loop, Boss.skeleton.timeScale));
		Assert.False(Play.Active("BossEasyTouch") || Play.Active("PanelBossWin"));
		won += Play.Printed("wait 1");
		Assert.True(Play.Active("PanelBossWin") && Play.Active("ImageSmartBanner"));
		Assert.Equal(new[] { 0, 30, 40, 55, 70 }[lv].ToString(), Play.Text("TxtBossKillWin"));
		Assert.Equal((newMaxLv, newKillBoss, newOpen), (PlayerPrefs.GetInt("max_lv"), PlayerPrefs.GetInt("killboss"), PlayerPrefs.GetString("listopen")));
		won += Play.Printed("wait 5");
		Assert.Equal((1, ready ? 1 : 0), (won.Split("interstitial requested").Length - 1, won.Split("interstitial displayed").Length - 1));
		Assert.Equal((newMaxLv, newKillBoss), (PlayerPrefs.GetInt("max_lv"), PlayerPrefs.GetInt("killboss")));

		Play.Tap("BtnNext");
		Assert.True(Play.Active("ManEnless") && Play.Active("Easytouch") && !Play.Active("ManBoss"));
		Assert.Equal(lv + 1, PlayerPrefs.GetInt("lv"));
		Assert.Equal("/" + nextTarget, Play.Text("TxtSlCountKill"));
		Assert.True(Play.Active("Background" + (lv + 1) + "(Clone)001"));
		Assert.Equal(0, Spawned(Boss.name.Replace("(Clone)001", "")));
		Play.NoErrors();
	}

	[Fact]
	public void BossLose_PauseContinueRestartAndHome()
	{
		EnterBoss(3);
		Vector3 at = Boss.transform.position;
		Play.Tap("BtnBossPause");
		Assert.True(Play.Active("PanelBossPause") && !Play.Active("BossEasyTouch"));
		Play.Wait(1);
		Assert.Equal(at, Boss.transform.position);
		Play.Tap("BtnBossContinue");
		Assert.True(!Play.Active("PanelBossPause") && Play.Active("BossEasyTouch"));
		Assert.Equal(1, Time.timeScale);

		// Two of Ishobu's water bombs land on the player in one frame, the first taking its last
		// health: one loss, one ad.
		Hero._mau = 0.4f;
		string lost = Play.Printed(() =>
		{
			for (int i = 0; i < 2; i++) PathologicalGames.PoolManager.Pools["poolboss"].Spawn(((Ishobu)Boss).waterbomb2, Hero.transform.position, Quaternion.identity);
			Assert.True(Until(() => ManagerControllBoss.Instance._check_lose, 1));
		});
		Assert.Equal(("die", false), (Hero.GetComponent<SkeletonAnimation>().AnimationName, Hero.GetComponent<SkeletonAnimation>().loop));
		Assert.False(Play.Active("BossEasyTouch") || Play.Active("PanelBossLose"));
		lost += Play.Printed("wait 1.1");
		Assert.True(Play.Active("PanelBossLose"));
		Assert.Equal(1, lost.Split("interstitial requested").Length - 1);
		Assert.Equal("55", Play.Text("TxtBossKillLose"));
		Play.Tap("BtnBossPause");
		Assert.False(Play.Active("PanelBossPause"));

		Play.Tap("BtnBossRestart");
		Assert.True(Play.Active("ManEnless") && !Play.Active("ManBoss"));
		Assert.Equal("/55", Play.Text("TxtSlCountKill"));
		WinRun();
		Assert.True(Boss.gameObject.activeInHierarchy && !Play.Active("PanelBossLose"));
		Assert.Equal(1f, Hero._mau);

		Play.Tap("BtnBossPause");
		Play.Tap("BtnBossPauseHome");
		Assert.True(Play.Active("PanelHome") && Play.Active("PanelButton") && !Play.Active("ManBoss"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(Boss.gameObject.activeInHierarchy || Play.Active("Bgboss3(Clone)001"));
		Play.NoErrors();
	}
}

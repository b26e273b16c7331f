// Builds in code the one scene the Unity editor would hold (its objects, prefabs, inspector fields
// and persistent button listeners), for the stand-in host. Art is blank placeholders: a named Sprite
// per picture, a named AudioClip per sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Holds every object, prefab, inspector field and persistent listener of the scene in one static
/// class. Build fills two static caches and leaves every root inactive. Activate then wakes the
/// roots in the order they were made.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Unity layer numbers. The masks given to the controllers are built as 1 &lt;&lt; layer:
	/// ground 8 gives 256, player 9 gives 512, enemy 10 gives 1024, boss 11 gives 2048 and LinhHon
	/// 12 gives 4096.
	/// </summary>
	const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10, BossLayer = 11, LinhHonLayer = 12;

	/// <summary>
	/// Parentless roots made with startsActive true, kept in creation order. Activate walks this
	/// list, so the order of the Make calls at the top of Build is the order the roots wake in.
	/// </summary>
	static readonly List<GameObject> launch = new List<GameObject>();
	/// <summary>
	/// Sprite cache keyed by name. Every picture with the same name shares one Sprite instance, and
	/// the size given on the first request for a name is the one kept.
	/// </summary>
	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	/// <summary>
	/// The inactive root that Prefab parents every template under. Build assigns it before the
	/// first Prefab call; a Prefab call made earlier would have no valid parent.
	/// </summary>
	static Transform prefabs;

	/// <summary>The object with exactly that name, active or not (the first made, if several).</summary>
	public static GameObject Find(string name) => Engine.AllObjects.FirstOrDefault(o => o.name == name);

	/// <summary>Wakes the scene root by root, in the order Unity would: camera, API, sound, pools,
	/// managers, the endless world and the home UI. Boss mode and the prefabs stay inactive.</summary>
	public static void Activate()
	{
		// Each root wakes with whichever of its children are themselves active. Children made with
		// SetActive(false) stay off, and so do the roots left out of launch (ManBoss and Prefabs).
		foreach (GameObject root in launch) root.SetActive(true);
	}

	// ---- Helpers: every object is parented (inactive) before its components are added ----

	static GameObject Make(string name, Transform parent, bool ui, bool startsActive = true)
	{
		// UI objects get a RectTransform at construction. This lets Ui and the layout code cast
		// go.transform to RectTransform without failing.
		var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// A parentless object is switched off at once, so its components wait for Activate. A
		// child keeps its own active flag; it is simply inactive in the hierarchy while its root
		// is off.
		if (parent == null) { go.SetActive(false); if (startsActive) launch.Add(go); }
		else go.transform.SetParent(parent);
		// Every new object starts at its parent's origin, whatever position SetParent left it at.
		// Obj and Ui then move it to the requested local or anchored position.
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>
	/// A plain scene object at local (x, y), with z kept at 0 so sprites and 2D colliders share one
	/// plane.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
	{
		GameObject go = Make(name, parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Template objects sit under the Prefabs root and are each switched off too. They stay
	/// inactive even if that root were ever woken.
	/// </summary>
	static GameObject Prefab(string name, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, prefabs, x, y);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Sets the tag and layer that collision code matches on. The layer defaults to 0 when the
	/// caller has no physics layer to give.
	/// </summary>
	static GameObject Phys(GameObject go, string tag, int layer = 0)
	{
		go.tag = tag;
		go.layer = layer;
		return go;
	}

	/// <summary>
	/// Each call adds a further BoxCollider2D. One object can therefore carry both a trigger box
	/// and a solid box, as Bullet and the player do.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger, float ox = 0, float oy = 0)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.offset = new Vector2(ox, oy);
		box.isTrigger = trigger;
		return box;
	}

	static Rigidbody2D Body(GameObject go, float gravity)
	{
		var body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = gravity;
		return body;
	}

	/// <summary>
	/// Returns the cached Sprite when the name is known. For example, "baove" is first requested at
	/// 2 × 2.5 for EffectBaove, so PreviewBaove later gets that same 2 × 2.5 sprite even though Img
	/// asks for the default 1 × 1.
	/// </summary>
	static Sprite Spr(string name, float w = 1, float h = 1)
	{
		if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = Sprite.Create(name, w, h);
		return s;
	}

	static SpriteRenderer Look(GameObject go, string sprite, float w = 1, float h = 1)
	{
		var r = go.AddComponent<SpriteRenderer>();
		r.sprite = Spr(sprite, w, h);
		return r;
	}

	/// <summary>A pooled effect; despawnPool 1 = "vukhi", 0 = "Effect", -1 = the script despawns it.</summary>
	static GameObject Effect(string name, int despawnPool)
	{
		GameObject go = Prefab(name);
		Look(go, name);
		// Only non-negative ids attach a DespawnEffect. With -1 no despawn component is added, and
		// removing the effect is left to whatever script spawns it.
		if (despawnPool >= 0) go.AddComponent<DespawnEffect>().id = despawnPool;
		return go;
	}

	/// <summary>A prefab that hurts or counts by its tag: a picture and one trigger.</summary>
	static GameObject Area(string name, string tag, float w, float h, int layer = 0)
	{
		// The prefab gets the tag and layer, a sprite named after itself, and one trigger box of w
		// × h with no offset.
		GameObject go = Phys(Prefab(name), tag, layer);
		Look(go, name);
		Box(go, w, h, true);
		return go;
	}

	static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, bool active = true)
	{
		// The anchored position is set after Make, so it overrides the zero local position that
		// Make gave.
		GameObject go = Make(name, parent, true);
		((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
		// Inactive UI is switched off only after it is parented and placed. Its children can still
		// be added beneath it.
		if (!active) go.SetActive(false);
		return go;
	}

	static Image Img(string name, Transform parent, string sprite = null, bool active = true)
	{
		var img = Ui(name, parent, 0, 0, active).AddComponent<Image>();
		// When no sprite name is given, the object's own name is used. Two Images with the same
		// sprite name share one cached Sprite.
		img.sprite = Spr(sprite ?? name);
		return img;
	}

	static Text Txt(string name, Transform parent, string text = "")
	{
		var t = Ui(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>A Button with its Image; onClick is the persistent listener (none when null).</summary>
	static Button Btn(string name, Transform parent, UnityAction onClick, string sprite = null)
	{
		Image img = Img(name, parent, sprite);
		var b = img.gameObject.AddComponent<Button>();
		// With a null onClick the button gets no persistent listener here. Option and Slot buttons
		// rely on ButtonSkill or on a listener added later.
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>An EasyTouch button with its Image, and its onDown / onUp persistent listeners.</summary>
	static ETCButton Etc(string name, Transform parent, UnityAction down = null, UnityAction up = null)
	{
		Image img = Img(name, parent);
		var b = img.gameObject.AddComponent<ETCButton>();
		// The pressed look is the same sprite as the normal one, so pressing changes no picture.
		b.normalSprite = b.pressedSprite = img.sprite;
		if (down != null) b.onDown.AddListener(down);
		if (up != null) b.onUp.AddListener(up);
		return b;
	}

	/// <summary>
	/// Every sound effect is a half-second clip named after the sound. Only the two background
	/// clips are built separately, at 60 s.
	/// </summary>
	static AudioClip Clip(string name) => new AudioClip(name, 0.5f);

	// ---- The scene ----

	public static void Build()
	{
		// Host.Launch runs Build on every launch. Without these clears, launch would still hold
		// the previous launch's roots and sprites would hand back Sprites made for the previous
		// scene.
		launch.Clear();
		sprites.Clear();

		// Roots, in the order they wake.
		GameObject cameraGo = Make("Main Camera", null, false);
		GameObject apiGo = Make("API", null, false);
		GameObject soundGo = Make("SoundManager", null, false);
		GameObject poolGo = Make("PrefapPool", null, false);
		GameObject managerGo = Make("ManagerController", null, false);
		GameObject upgradeBossGo = Make("UpgradeBoss", null, false);
		GameObject enless = Make("ManEnless", null, false);
		GameObject ui = Make("UI", null, true);
		// The boss world and the prefab root are built parentless but kept out of launch, so
		// Activate leaves both inactive.
		GameObject boss = Make("ManBoss", null, false, startsActive: false);
		prefabs = Make("Prefabs", null, false, startsActive: false).transform;

		// Camera
		cameraGo.tag = "MainCamera";
		// The orthographic size of 5 shows 10 units of height. At 16:9 that is about 17.8 units
		// wide, so from the camera at x 0 the view spans roughly -8.9 to 8.9.
		cameraGo.transform.position = new Vector3(0, 0, -10);
		var camera = cameraGo.AddComponent<Camera>();
		camera.orthographicSize = 5;
		camera.aspect = 16f / 9f;

		// API: remote settings, ads and notifications; Facebook
		var api = apiGo.AddComponent<API>();
		// A file URL pointing at settings/api.xml beside the program. The same string is handed to
		// UpgradeBoss.checkUrl further down.
		string settings = "file://" + Path.Combine(AppContext.BaseDirectory, "settings", "api.xml");
		api.url = settings;
		var fb = apiGo.AddComponent<FacebookController>();
		fb.appLink = "https://play.google.com/store/apps/details?id=com.example.runnergame";

		// Sound: three effect sources and the background music source
		List<AudioSource> sources = Enumerable.Range(0, 3).Select(_ => soundGo.AddComponent<AudioSource>()).ToList();
		var music = soundGo.AddComponent<AudioSource>();
		music.loop = true;
		var sound = soundGo.AddComponent<SoundManagerController>();
		sound.AudioSources = sources;
		sound.BackgroundSound = music;
		sound.Jump = Clip("jump"); sound.doubleJump = Clip("doubleJump"); sound.Danhthuong = Clip("danhthuong");
		sound.rasengan = Clip("rasengan"); sound.untill = Clip("untill"); sound.playerDie = Clip("playerDie");
		sound.click = Clip("click"); sound.khoacat = Clip("khoacat"); sound.anxu = Clip("anxu");
		sound.DamDat = Clip("damdat"); sound.btnLuot = Clip("luot"); sound.AnMana_Mau = Clip("anManaMau");
		sound.bossDie = Clip("bossDie"); sound.chonboss = Clip("chonboss");
		sound.bgBoss = new AudioClip("bgBoss", 60); sound.bgEnless = new AudioClip("bgEnless", 60);
		// Music starts on the endless track; bgBoss is only held on the sound manager.
		music.clip = sound.bgEnless;

		poolGo.AddComponent<PrefapPool>();
		var manager = managerGo.AddComponent<ManagerController>();
		var upgradeBoss = upgradeBossGo.AddComponent<UpgradeBoss>();

		// ---- Prefabs (under the inactive "Prefabs" root, each itself inactive) ----

		// Effects
		GameObject effectMauEnemy = Effect("EffectMauEnemy", 0);
		GameObject effectCoin = Effect("EffectCoin", 0);
		GameObject effectDanhthuong = Effect("EffectDanhthuong", 1);
		GameObject bossEffectDanhthuong = Effect("BossEffectDanhthuong", 1);
		GameObject effectNoLinhHon = Effect("EffectNoLinhHon", 0);
		GameObject effectLuot = Effect("EffectLuot", 0);
		GameObject effectPhanThan = Effect("EffectPhanThan", 0);
		GameObject effectNoPhanthan = Effect("EffectNoPhanthan", 0);
		GameObject effectNo = Effect("EffectNo", 0);
		GameObject effectLinhHon = Effect("EffectLinhHon", 0);

		// Endless player's weapons (pool "vukhi")
		GameObject rasengan = Area("Rasengan", "rasengan", 1, 1);
		rasengan.AddComponent<Phitieu>().speed = 12;
		GameObject untill = Area("UntillWave", "untill", 1.5f, 6);
		untill.AddComponent<Untill>().speed = 10;
		// KunaiRasengan gets no collider or tag, unlike Rasengan and UntillWave, which are Areas
		// with a trigger.
		GameObject kunaiRasengan = Prefab("KunaiRasengan");
		Look(kunaiRasengan, "kunaiRasengan");
		kunaiRasengan.AddComponent<KunaiRasengan>().speed = 10;

		// Enemy3's projectiles: a trigger that hurts, a small solid body ThanhChan collides with
		GameObject Bullet(string name)
		{
			GameObject go = Phys(Prefab(name), "kunai");
			Look(go, name);
			Body(go, 0);
			Box(go, 0.6f, 0.6f, true);
			Box(go, 0.2f, 0.2f, false);
			var b = go.AddComponent<EnemyBullet>();
			b.BulletTransform = go.transform;
			b.Speed = 10;
			go.AddComponent<ItemBase>().Type = "kunai";
			return go;
		}
		GameObject bulletPhitieu = Bullet("BulletPhitieu");
		GameObject bulletShuriken = Bullet("BulletShuriken");
		GameObject bulletPhep = Bullet("BulletPhep");

		// The 16 layout pieces: Enemies[n - 1] has Id n
		T Foe<T>(string name, int id, bool skeleton) where T : ItemBase
		{
			GameObject go = Phys(Prefab(name), "enemy", EnemyLayer);
			Body(go, 0);
			Box(go, 1, 2, false);
			if (skeleton) go.AddComponent<SkeletonAnimation>(); else Look(go, name);
			var c = go.AddComponent<T>();
			c.Id = id;
			c.Type = "enemy";
			return c;
		}
		Enemy3 Shooter(string name, int id)
		{
			// All three shooters share the same three bullet prefabs; only their names and Ids
			// differ.
			var e = Foe<Enemy3>(name, id, true);
			e.attack = "attack"; e.stand = "stand";
			e.phitieu = bulletPhitieu; e.Shuriken = bulletShuriken; e.phep = bulletPhep;
			return e;
		}
		GameObject GroundPiece(string name, int id)
		{
			GameObject go = Phys(Prefab(name), "ground", GroundLayer);
			Look(go, name);
			Box(go, 1, 1, false);
			var g = go.AddComponent<Ground>();
			g.Id = id;
			g.Type = "ground";
			return go;
		}
		// The tag and ItemBase.Type are set to the same string, for example "coin" for Coin with
		// Id 10.
		GameObject Pickup(string name, int id, string tag)
		{
			GameObject go = Phys(Prefab(name), tag);
			Look(go, name);
			Box(go, 1, 1, true);
			var item = go.AddComponent<ItemBase>();
			item.Id = id;
			item.Type = tag;
			return go;
		}
		var chem = Foe<EnemyChem>("EnemyChem", 4, true);
		chem.attack = "attack"; chem.stand = "stand";
		var chong = Foe<EnemyChong>("EnemyChong", 7, true);
		chong.attack = "attack"; chong.idle = "idle";
		var trap = Foe<EnemyTrap>("EnemyTrap", 8, true);
		trap.attack = "attack"; trap.idle = "idle";
		var lua = Foe<EnemyLua>("EnemyLua", 9, false);
		// The Plasma child sits 1 unit to the left of EnemyLua and has its own sprite.
		lua.Plasma = Obj("Plasma", lua.transform, -1, 0);
		Look(lua.Plasma, "plasma");
		// The list position must match Id - 1. For example, Coin is the tenth entry (index 9) with
		// Id 10, and Kunai is the last (index 15) with Id 16; reordering the list without
		// renumbering breaks that pairing.
		var enemies = new List<GameObject>
		{
			Foe<Enemy>("Enemy1", 1, false).gameObject,
			Foe<Enemy>("Enemy2", 2, false).gameObject,
			Shooter("Enemy3Phitieu", 3).gameObject,
			chem.gameObject,
			GroundPiece("Ground5", 5),
			GroundPiece("Ground6", 6),
			chong.gameObject,
			trap.gameObject,
			lua.gameObject,
			Pickup("Coin", 10, "coin"),
			Shooter("Enemy3Shuriken", 11).gameObject,
			Shooter("Enemy3Phep", 12).gameObject,
			Pickup("Healthy", 13, "healthy"),
			Pickup("Mana", 14, "mana"),
			Pickup("Matna", 15, "matna"),
			Pickup("Kunai", 16, "kunai"),
		};

		// Backgrounds (pool "backgroud"): 5 endless, 4 boss ones 40 × 14 units
		var backgrounds = Enumerable.Range(1, 5).Select(i => { GameObject g = Prefab("Background" + i); Look(g, "background" + i, 40, 14); return g; }).ToList();
		GameObject[] bgBoss = Enumerable.Range(1, 4).Select(i => { GameObject g = Prefab("Bgboss" + i); Look(g, "bgboss" + i, 40, 14); return g; }).ToArray();

		// Boss-mode player's weapons (pool "vukhi")
		GameObject damDat = Area("DamDat", "damdat", 3, 2);
		damDat.AddComponent<DespawnEffect>().id = 1;
		GameObject phiTieuBoss = Area("PhiTieuBoss", "phitieub", 0.5f, 0.5f);
		Body(phiTieuBoss, 0);
		phiTieuBoss.AddComponent<DespawnEffect>().id = 1;
		GameObject rasenganBoss = Area("RasenganBoss", "rasengan", 1, 1);
		Body(rasenganBoss, 0);
		// PhanThan has a trigger but no Rigidbody2D, and it is tagged "phanthan".
		GameObject phanThan = Phys(Prefab("PhanThan"), "phanthan");
		phanThan.AddComponent<SkeletonAnimation>();
		Box(phanThan, 1, 2, true);
		phanThan.AddComponent<PhanThan>();

		// Bosses and their attacks (pools "enemy", "poolboss", "Effect")
		GameObject Bomb(string name)
		{
			// Big enough, grown to scale 4 at launch, to reach a player standing on the ground.
			GameObject go = Area(name, "bboom", 2, 2);
			Body(go, 0);
			return go;
		}
		// Each boss template starts at local (6, -1) with gravity 5, a solid 2 × 3 box and a
		// same-sized trigger child on BossLayer. It also gets its own Material and its own bomb
		// prefab named after the boss plus "Bom".
		T BossPrefab<T>(string name, int id) where T : BossBasic
		{
			GameObject go = Phys(Prefab(name, 6, -1), "boss", BossLayer);
			go.AddComponent<SkeletonAnimation>();
			Body(go, 5);
			Box(go, 2, 3, false);
			Box(Phys(Obj(name + "Trigger", go.transform), "Untagged", BossLayer), 2, 3, true);
			var b = go.AddComponent<T>();
			b.idBoss = id;
			// Every boss template starts with a _maxmauBoss of 1 set here.
			b._maxmauBoss = 1;
			b.material = new Material(name + "Material");
			b.ShukakuEffectBom = Bomb(name + "Bom");
			return b;
		}

		var shukaku = BossPrefab<Shukaku>("Shukaku", 1);
		shukaku.speed = 2;
		shukaku.bomvithu = "bomvithu"; shukaku.movevithu = "movevithu"; shukaku.jump = "jump"; shukaku.die = "die";
		shukaku.attckPunch = "attackPunch"; shukaku.attackLook = "attackLook"; shukaku.attackStand = "attackStand"; shukaku.Stand = "stand";
		// With -1, ShukakuPunch carries no DespawnEffect, as do the other boss effects made with
		// -1.
		shukaku.EffectDanhthuong = Effect("ShukakuPunch", -1);
		shukaku.Attack2Prefab = Area("ShukakuSandSpike", "bsk1", 1, 2);
		shukaku.Attack2Prefab.AddComponent<ShukakuEffect1>();
		GameObject skillLook = Area("ShukakuSkillLook", "bsk1", 1.5f, 2);
		// EffectNo is shared: ShukakuBullet, Songoku's fireball (BanLua) and
		// ManagerControllBoss.EffeceNo all point at the same prefab.
		skillLook.AddComponent<ShukakuBullet>().Effect = effectNo;
		shukaku.SkillLook = skillLook;

		var matatabi = BossPrefab<Matatabi>("Matatabi", 2);
		matatabi.speed = 2;
		matatabi.movevithu = "movevithu"; matatabi.die = "die"; matatabi.Stand = "stand";
		matatabi.skill1 = "skill1"; matatabi.skill2 = "skill2"; matatabi.skill3 = "skill3"; matatabi.bomvithu = "bomvithu";
		matatabi.EffectDanhthuong = Effect("MatatabiSlash", -1);
		matatabi.EffectPhunLua = Area("MatatabiFlame", "luamatatabi", 6, 5); // from the mouth down to the ground
		matatabi.EffectToaLinhHon = Effect("MatatabiSummon", -1);
		// LinhHon is the only prefab on LinhHonLayer 12, which is what MainBossPlayer.LinhHonMask
		// (4096) selects.
		GameObject linhHon = Area("LinhHon", "linhhon", 1, 1, LinhHonLayer);
		linhHon.AddComponent<Animator>();
		var spirit = linhHon.AddComponent<LinhHon>();
		spirit.speed = 1;
		spirit.EffectLinhHon = effectLinhHon;
		matatabi.LinhHon = linhHon;

		var ishobu = BossPrefab<Ishobu>("Ishobu", 3);
		ishobu.speed = 2;
		ishobu.movevithu = "movevithu"; ishobu.die = "die"; ishobu.Stand = "stand";
		ishobu.skill1 = "skill1"; ishobu.skill2 = "skill2"; ishobu.skill3 = "skill3"; ishobu.bomvithu = "bomvithu";
		ishobu.EffectDanhthuong = Effect("IshobuSlash", -1);
		ishobu.wariningn = Effect("IshobuWarning", -1);
		// The splashes land on Ground0 and are gone 2 s later (nothing else removes them).
		ishobu.waterbomb = Area("IshobuWaterbomb", "bboom", 1, 2);
		ishobu.waterbomb.AddComponent<ShukakuEffect1>();
		ishobu.waterbomb2 = Area("IshobuWaterbomb2", "bboom", 1.5f, 2);
		ishobu.waterbomb2.AddComponent<ShukakuEffect1>();

		var songoku = BossPrefab<Songoku>("Songoku", 4);
		songoku.speed = 1;
		songoku.movevithu = "movevithu"; songoku.jump = "jump"; songoku.die = "die"; songoku.Stand = "stand";
		songoku.skill1 = "skill1"; songoku.skill2 = "skill2"; songoku.skill3 = "skill3"; songoku.bomvithu = "bomvithu";
		songoku.EffectDanhthuong = Area("SongokuSlash", "bsk1", 1.5f, 2); // the strike's area: Songoku's script deals no damage itself
		GameObject fireball = Area("SongokuFireball", "bsk1", 0.8f, 0.8f);
		// The fireball gets gravity 1, so it falls after launch; ToaDocSon below does the same.
		Body(fireball, 1);
		fireball.AddComponent<BanLua>().EffeceNo = effectNo;
		songoku.EffectPhunlua = fireball;
		songoku.EffectToadoc = Effect("SongokuToadoc", -1);
		songoku.ToaDocSon = Area("SongokuToaDocSon", "bsk1", 0.5f, 0.5f);
		Body(songoku.ToaDocSon, 1);

		// ---- The endless world ----

		GameObject map = Obj("Map", enless.transform);
		map.AddComponent<CreateMapGame>();
		GameObject endMap = Obj("EndMap", map.transform);
		// StartGround's top edge is at -3 + 1 = -2. The player's box bottom starts at -0.75 - 1 =
		// -1.75, so the player drops 0.25 units onto it.
		Box(Phys(Obj("StartGround", enless.transform, -6, -3), "ground", GroundLayer), 6, 2, false);
		// Two 0.5-wide, 40-tall triggers at x 9 and x -12. They lie just outside the camera's view
		// of about ±8.9 units.
		Box(Phys(Obj("checkin", enless.transform, 9, 0), "checkin"), 0.5f, 40, true);
		Box(Phys(Obj("checkout", enless.transform, -12, 0), "checkout"), 0.5f, 40, true);
		GameObject cloud = Obj("Cloud", enless.transform, 0, 4);
		Look(cloud, "cloud");
		cloud.AddComponent<MoveBase>().Speed = 0.5f;

		// The player: one solid box on the root (its trigger messages: pickups, kunai), and its
		// trigger box on a child tagged "Player" (what hazards touch), so each contact counts once.
		GameObject player = Phys(Obj("Player", enless.transform, -6, -0.75f), "Player", PlayerLayer);
		Body(player, 3);
		Box(player, 1, 2, false);
		Box(Phys(Obj("PlayerTrigger", player.transform), "Player", PlayerLayer), 1, 2, true);
		player.AddComponent<SkeletonAnimation>();
		// Ground check at world y -0.75 - 1.05 = -1.8. Once the player rests on StartGround that
		// point is 0.05 below its feet, inside the ground.
		GameObject groundCheck = Obj("GroundCheck", player.transform, 0, -1.05f);
		// ThanhChan starts off. Its solid 1 × 2 box is the one that meets the 0.2 solid box of
		// enemy bullets.
		GameObject thanhChan = Obj("ThanhChan", player.transform, 1.5f, 1);
		thanhChan.SetActive(false);
		Box(thanhChan, 1, 2, false);
		thanhChan.AddComponent<ThanhChan>();
		GameObject effectBaove = Obj("EffectBaove", player.transform);
		effectBaove.SetActive(false);
		Look(effectBaove, "baove", 2, 2.5f);
		GameObject bongPlayer = Obj("BongPlayer", player.transform, 0, -1);
		Look(bongPlayer, "bong");
		GameObject shuriken = Obj("Shuriken", player.transform, 0.5f, 0.5f);
		Look(shuriken, "shuriken");
		var spin = shuriken.AddComponent<MoveFollowPlayer>();
		spin.Player = player.transform;
		spin.speed = 1;
		// ManEnless stays inactive until Activate, so every field given to the controller below is
		// in place before it wakes.
		var pc = player.AddComponent<PlayerController>();

		// In-run UI
		Transform ec = Ui("EnlessCanvas", enless.transform).transform;
		GameObject easytouch = Ui("Easytouch", ec);
		// Jump fires on press (onDown). BtnAttack and the skill buttons get no listeners; their
		// added components handle them.
		Etc("BtnJump", easytouch.transform, pc.Jump);
		ETCButton btnAttack = Etc("BtnAttack", easytouch.transform);
		var attackButton = btnAttack.gameObject.AddComponent<ButtonAttackEnless>();
		attackButton.Delay = 1;
		attackButton.Img = btnAttack.GetComponent<Image>();
		// Index 0 stays null so the indices match Skill 1 to 3. skillImages[1] becomes ImgBaove,
		// [2] ImgRasengan and [3] ImgUntill.
		Image[] skillImages = new Image[4];
		for (int n = 1; n <= 3; n++)
		{
			ETCButton b = Etc("BtnSkill" + n, easytouch.transform);
			var s = b.gameObject.AddComponent<ButtonAttackEnlessSkill>();
			s.Skill = n;
			s.Img = skillImages[n] = b.GetComponent<Image>();
		}
		GameObject topbarGo = Ui("TopbarEndLess", ec);
		var topbar = topbarGo.AddComponent<TopbarEndLess>();
		topbar.Health1 = Img("HealthBar", topbarGo.transform, "health");
		topbar.Mana1 = Img("ManaBar", topbarGo.transform, "mana");
		topbar.FollowSpeed = 3;
		Text txtCoin = Txt("TxtCoin", ec, "0");
		Text txtTime = Txt("TxtTime", ec, "0");
		Text txtCountKill = Txt("TxtCountKill", ec, "0");
		Text txtSlCountKill = Txt("TxtSlCountKill", ec, "/30");
		// Pause, Continue and the two Home buttons all call the same ManagerController that the
		// home UI uses.
		Btn("BtnPause", ec, manager.Pause);
		GameObject panelPause = Ui("PanelPause", ec, active: false);
		Btn("BtnContinue", panelPause.transform, manager.Continue);
		Btn("BtnPauseHome", panelPause.transform, manager.btnHome);
		GameObject panelLose = Ui("PanelLose", ec, active: false);
		Text coinLose = Txt("TxtCoinLose", panelLose.transform);
		Text timeLose = Txt("TxtTimeLose", panelLose.transform);
		Text killLose = Txt("TxtKillLose", panelLose.transform);
		Button btnAdsVideo = Btn("BtnAdsVideo", panelLose.transform, manager.AdsVideo);
		Btn("BtnRestart", panelLose.transform, manager.btnRestart);
		Btn("BtnLoseHome", panelLose.transform, manager.btnHome);
		GameObject panelWin = Ui("PanelWin", ec, active: false);
		Text coinWin = Txt("TxtCoinWin", panelWin.transform);
		Text timeWin = Txt("TxtTimeWin", panelWin.transform);
		Text killWin = Txt("TxtKillWin", panelWin.transform);
		// The damage overlays start hidden, so Show reports them as active=False until the player
		// code switches them on.
		Image effectMatmau = Img("EffectMatmau", ec, "matmau", active: false);
		Image imageMatmau0 = Img("ImageMatmau0", ec, "matmau0", active: false);
		Image imageMatmau1 = Img("ImageMatmau1", ec, "matmau1", active: false);
		Image chuyencanh = Img("Chuyencanh", ec, "chuyencanh", active: false);

		pc.VuKhi1 = kunaiRasengan;
		pc.UltiPrefab = untill;
		pc.ThanhChan = thanhChan;
		pc.Map = map.transform;
		pc.JumpForce = 700;
		pc.GroundCheck = groundCheck.transform;
		// Same layer masks as the layer constants give: ground 256, enemy 1024, player 512.
		pc.LayerCheck = 1 << GroundLayer;
		pc.EnemyMask = 1 << EnemyLayer;
		pc.PLayerMask = 1 << PlayerLayer;
		pc.EffectBaove = effectBaove;
		pc.RunAni = "run"; pc.JumpAni = "jump"; pc.DoubleJumpAni = "doublejump"; pc.RasenganAni = "rasengan";
		pc.UntilAni = "untill"; pc.DanhthuongAni = "attack"; pc.DieAni = "die";
		pc.RaSenGan = rasengan;
		pc.Untill = untill;
		pc.DanEnemy = bulletPhitieu;
		pc.EffectMauEnemy = effectMauEnemy;
		pc.EffectDanhthuong = effectDanhthuong;
		pc.EffectMatmau = effectMatmau.gameObject;
		pc.EffectCoin = effectCoin;
		// Two overlay images, in the order matmau0 then matmau1.
		pc.ImageMatmau = new List<GameObject> { imageMatmau0.gameObject, imageMatmau1.gameObject };
		pc.ImgHealthy = topbar.Health1;
		pc.Imgmana = topbar.Mana1;
		pc.ImgDanhthuong = attackButton.Img;
		pc.ImgBaove = skillImages[1];
		pc.ImgRasengan = skillImages[2];
		pc.ImgUntill = skillImages[3];
		pc.manaBaove = 0.3f;
		pc.manaRasengan = 0.3f;
		pc.manaUntill = 0.5f;
		pc.txtCoin = txtCoin; pc.txtTime = txtTime; pc.txtCountKill = txtCountKill; pc.txtSlCountKill = txtSlCountKill;
		pc.BongPlayer = bongPlayer;
		pc.Shuriken = shuriken;
		pc.coin_win = coinWin; pc.time_win = timeWin; pc.countkill_win = killWin;
		pc.coin_lose = coinLose; pc.time_lose = timeLose; pc.countkill_lose = killLose;
		pc.BtnAdsVideo = btnAdsVideo.gameObject;

		// ---- The home UI ----

		Transform uiT = ui.transform;
		// PanelHome and PanelButton are the home panels left active. Every other home panel below
		// starts switched off.
		GameObject panelHome = Ui("PanelHome", uiT);
		Img("Title", panelHome.transform, "title");
		Img("FbAvatar", panelHome.transform, "avatar");
		Txt("FbName", panelHome.transform);

		GameObject panelButton = Ui("PanelButton", uiT);
		Transform pbT = panelButton.transform;
		// Index 0 is the "_off" sprite and index 1 the "_on" one. The sound pair is in the other
		// order, and each button starts on its pair's index-0 sprite.
		Sprite[] Pair(string name) => new[] { Spr(name + "_off"), Spr(name + "_on") };
		manager.imgMaplv = Pair("maplv");
		manager.imgQuest = Pair("quest");
		manager.imgUpgrade = Pair("upgrade");
		manager.imgSetting = new[] { Spr("sound_on"), Spr("sound_off") };
		manager.ImgbtnMaplv = Btn("BtnMaplv", pbT, manager.btnMaplv, "maplv_off").GetComponent<Image>();
		manager.ImgbtnQuest = Btn("BtnQuest", pbT, manager.btnQuest, "quest_off").GetComponent<Image>();
		manager.ImgbtnUpgrade = Btn("BtnUpgrade", pbT, manager.btnUpgrade, "upgrade_off").GetComponent<Image>();
		manager.ImgbtnSetting = Btn("BtnSetting", pbT, manager.btnSetting, "sound_on").GetComponent<Image>();
		Btn("BtnRate", pbT, manager.btnRate);
		Btn("BtnShare", pbT, manager.ShareFace);
		Btn("BtnShareImage", pbT, fb.ShareImage);

		GameObject coinBg = Img("CoinBg", uiT, "coinbg", active: false).gameObject;
		Txt("TxtCoinBg", coinBg.transform, "0");

		// The boss / level list: pages 1-5, each a level button and its boss
		GameObject panelMaplv = Ui("PanelMaplv", uiT, active: false);
		GameObject bossList = Ui("BossList", panelMaplv.transform);
		((RectTransform)bossList.transform).sizeDelta = new Vector2(800, 480);
		var scroll = bossList.AddComponent<ScrollRect>();
		GameObject content = Ui("BossListContent", bossList.transform);
		content.AddComponent<GridLayoutGroup>();
		scroll.content = (RectTransform)content.transform;
		for (int i = 1; i <= 5; i++)
		{
			// A loop-local copy is needed because a for loop's i is one shared variable. Every
			// lambda capturing i would see 6 after the loop, while lv keeps each page's own 1 to
			// 5.
			int lv = i;
			Transform page = Ui("Page" + i, content.transform, (i - 1) * 800, 0).transform;
			Img("BossImage" + i, page, "boss" + i);
			Btn("Lv" + i, page, () => manager.SelectLv(lv), "lv" + i);
		}
		// ScrollSnap is added after all five pages exist, so UpdateChange runs with the content
		// filled. It gets four materials, named boss1 to boss4.
		var snap = bossList.AddComponent<ScrollSnap>();
		snap.boss1 = new Material("boss1"); snap.boss2 = new Material("boss2");
		snap.boss3 = new Material("boss3"); snap.boss4 = new Material("boss4");
		snap.UpdateChange();

		// Quests: child 0 the claim mark, 1 an icon, 2 the text, 3 the reward
		GameObject panelQuest = Ui("PanelQuest", uiT, active: false);
		for (int i = 0; i < 5; i++)
		{
			// Rows sit at y 200, 100, 0, -100 and -200. Their children are added in the order
			// Mark, Icon, Text, Reward, which matches the child indices the comment above names.
			GameObject row = Ui("Quest" + i, panelQuest.transform, 0, 200 - 100 * i);
			var quest = row.AddComponent<QuestContain>();
			quest.idNhiemVu = i;
			Btn("Quest" + i + "Mark", row.transform, quest.btnNhanThuong, "quest_mark");
			Img("Quest" + i + "Icon", row.transform, "quest_icon" + i);
			Txt("Quest" + i + "Text", row.transform);
			Txt("Quest" + i + "Reward", row.transform);
		}

		// Upgrades: tabs, the endless upgrades (Upgrade1), the boss skills (Upgrade2)
		GameObject panelUpgrade = Ui("PanelUpgrade", uiT, active: false);
		Transform puT = panelUpgrade.transform;
		manager.btnRun = Btn("BtnUpgradeRun", puT, manager.UpgradeEnless, "tab_run").GetComponent<Image>();
		manager.btnBoss = Btn("BtnUpgradeBoss", puT, manager.UpgradeBoss, "tab_boss").GetComponent<Image>();

		GameObject upgrade1 = Ui("Upgrade1", puT);
		Transform u1 = upgrade1.transform;
		var ue = upgrade1.AddComponent<UpgradeEnless>();
		ue.UpgradeMau = Txt("TxtUpgradeMau", u1);
		ue.UpgradeMana = Txt("TxtUpgradeMana", u1);
		(Button, Text, Text) Row(string key, UnityAction buy)
		{
			Button b = Btn("Btn" + key, u1, buy, "upgrade_" + key);
			return (b, Txt("Txt" + key, b.transform), Txt("Level" + key, u1));
		}
		(ue.btnAddMau, ue.txtAddMau, ue.levelAddMau) = Row("AddMau", ue.AddHealthy);
		(ue.btnAddMana, ue.txtAddMana, ue.levelAddMana) = Row("AddMana", ue.AddMana);
		(ue.btnTimebaove, ue.txtTimebaove, ue.levelTimebaove) = Row("TimeBaove", ue.TangTimeBaove);
		(ue.btnGiam_hc_baove, ue.txtGiam_hc_baove, ue.levelGiam_hc_baove) = Row("GiamHcBaove", ue.GiamHoiChieuBaove);
		(ue.btnGiam_hc_phitieu, ue.txtGiam_hc_phitieu, ue.levelGiam_hc_phitieu) = Row("GiamHcPhitieu", ue.GiamHoiChieuPhitieu);
		(ue.btnGiam_hc_untill, ue.txtGiam_hc_untill, ue.levelGiam_hc_untill) = Row("GiamHcUntill", ue.GiamHoiChieuUntil);

		GameObject upgrade2 = Ui("Upgrade2", puT, active: false);
		Transform u2 = upgrade2.transform;
		GameObject previewPlayer = Img("PreviewPlayer", u2, "player").gameObject;
		GameObject previewBaove = Img("PreviewBaove", previewPlayer.transform, "baove", active: false).gameObject;
		var options = new List<ButtonSkill>();
		// Six options from x -250 to 250 in steps of 100. The lock image is each button's first
		// child and the price text, hidden and reading "200", its second; Index and Skill are both
		// i.
		for (int i = 0; i < 6; i++)
		{
			Button b = Btn("Option" + i, u2, null, "skill" + i);
			((RectTransform)b.transform).anchoredPosition = new Vector2(-250 + 100 * i, 120);
			Img("Option" + i + "Lock", b.transform, "lock", active: false);
			Txt("Option" + i + "Price", b.transform, "200").gameObject.SetActive(false);
			var skill = b.gameObject.AddComponent<ButtonSkill>();
			skill.CanChoose = false;
			skill.Index = skill.Skill = i;
			skill.CapNhat();
			options.Add(skill);
		}
		options[0].Baove = previewBaove;
		options[0].Player = previewPlayer;
		// Option 0 is the only option given a click listener here, calling its Bao_ve with the
		// preview player and shield attached above.
		options[0].GetComponent<Button>().onClick.AddListener(options[0].Bao_ve);
		var slots = new List<ButtonSkill>();
		// Three chosen-skill slots at x -100, 0 and 100 with CanChoose on. Only Index is set on
		// them, not Skill.
		for (int i = 0; i < 3; i++)
		{
			Button b = Btn("Slot" + i, u2, null, "slot");
			((RectTransform)b.transform).anchoredPosition = new Vector2(-100 + 100 * i, -100);
			var skill = b.gameObject.AddComponent<ButtonSkill>();
			skill.CanChoose = true;
			skill.Index = i;
			skill.CapNhat();
			slots.Add(skill);
		}
		Image imageChoosed = Img("ImageChoosed", u2, "choosed");
		GameObject imageBuy = Img("ImageBuy", u2, "buy_panel", active: false).gameObject;
		Button btnBuy = Btn("BtnBuy", imageBuy.transform, null, "buy");

		Image smartBanner = Img("ImageSmartBanner", uiT, "smartbanner");

		// UpgradeBoss gets empty Sprites, Open and Chooses lists, so those start with zero entries
		// at launch.
		upgradeBoss.LstChoosed = slots;
		upgradeBoss.Options = options;
		upgradeBoss.Sprites = new List<Sprite>();
		upgradeBoss.Open = new List<int>();
		upgradeBoss.Chooses = new List<int>();
		upgradeBoss.ImageChoosed = (RectTransform)imageChoosed.transform;
		upgradeBoss.ImageBuy = (RectTransform)imageBuy.transform;
		upgradeBoss.LockSkillSprite = Spr("lock");
		upgradeBoss.BuyButton = btnBuy;
		upgradeBoss.ImageSmartBanner = smartBanner.gameObject;
		upgradeBoss.checkUrl = settings;

		// ---- Boss mode (inactive until a run is won) ----

		Transform bT = boss.transform;
		GameObject mcbGo = Obj("ManagerControllBoss", bT);
		var mcb = mcbGo.AddComponent<ManagerControllBoss>();
		// Ground0 spans x -40 to 40 with its top at -2. pGiu and pGiu2 sit at x -18 and 18 on
		// either side.
		Box(Phys(Obj("Ground0", bT, 0, -3), "ground", GroundLayer), 80, 2, false);
		GameObject pGiu = Obj("pGiu", bT, -18, 0);
		GameObject pGiu2 = Obj("pGiu2", bT, 18, 0);

		// The boss player: solid box on the root, its trigger on a child named "Player" (the name
		// ShukakuBullet looks for), so each hit counts once.
		GameObject pb = Phys(Obj("PlayerBoss", bT, -4, -1), "Player", PlayerLayer);
		// The boss player uses gravity 8. Its box bottom starts at -1 - 1 = -2, exactly on
		// Ground0's top.
		Body(pb, 8);
		Box(pb, 1, 2, false);
		// This child gets neither tag nor layer from Phys, unlike PlayerTrigger in the endless
		// world.
		Box(Obj("Player", pb.transform), 1, 2, true);
		pb.AddComponent<SkeletonAnimation>();
		// At world y -2.05, 0.05 below Ground0's top while the boss player stands on it.
		GameObject bossGroundCheck = Obj("BossGroundCheck", pb.transform, 0, -1.05f);
		GameObject bossBaove = Obj("BossBaove", pb.transform);
		bossBaove.SetActive(false);
		Look(bossBaove, "baove", 2, 2.5f);
		GameObject khoaTrung = Obj("KhoaTrung", pb.transform);
		khoaTrung.SetActive(false);
		Look(khoaTrung, "khoatrung");
		GameObject bossBong = Obj("BossBongPlayer", pb.transform, 0, -1);
		bossBong.SetActive(false);
		Look(bossBong, "bong");
		var mbp = pb.AddComponent<MainBossPlayer>();

		// The camera follower starts at the boss player's own position, (-4, -1).
		GameObject follow = Obj("CameraFollow", bT, -4, -1);
		var cameraMove = follow.AddComponent<CameraMove>();
		cameraMove.PlayerBoss = pb;
		cameraMove.speed = 2;

		// Boss UI
		Transform bc = Ui("BossCanvas", bT).transform;
		GameObject topbarBossGo = Ui("TopbarBoss", bc);
		var topbarBoss = topbarBossGo.AddComponent<TopbarBoss>();
		topbarBoss.Health1 = Img("BossHealthBar", topbarBossGo.transform, "health");
		topbarBoss.Mana1 = Img("BossManaBar", topbarBossGo.transform, "mana");
		topbarBoss.Health2 = Img("BossEnemyHealthBar", topbarBossGo.transform, "health_boss");
		topbarBoss.FollowSpeed = 3;
		Image avatarBoss = Img("AvatarBoss", bc, "avatar1");
		Btn("BtnBossPause", bc, mcb.btnPause);
		GameObject panelBossWin = Ui("PanelBossWin", bc, active: false);
		Text bossCoinWin = Txt("TxtBossCoinWin", panelBossWin.transform);
		Text bossKillWin = Txt("TxtBossKillWin", panelBossWin.transform);
		Btn("BtnNext", panelBossWin.transform, mcb.btnNext);
		Btn("BtnBossWinHome", panelBossWin.transform, mcb.btnHome);
		GameObject panelBossLose = Ui("PanelBossLose", bc, active: false);
		Text bossCoinLose = Txt("TxtBossCoinLose", panelBossLose.transform);
		Text bossKillLose = Txt("TxtBossKillLose", panelBossLose.transform);
		Btn("BtnBossRestart", panelBossLose.transform, mcb.btnReStart);
		Btn("BtnBossLoseHome", panelBossLose.transform, mcb.btnHome);
		GameObject panelBossPause = Ui("PanelBossPause", bc, active: false);
		Btn("BtnBossContinue", panelBossPause.transform, mcb.btnContinue);
		Btn("BtnBossPauseHome", panelBossPause.transform, mcb.btnHome);

		GameObject bossEasy = Ui("BossEasyTouch", bc);
		Transform beT = bossEasy.transform;
		Etc("BtnLeft", beT, mbp.OnMoveLeft, mbp.OnMoveExit);
		Etc("BtnRight", beT, mbp.OnMoveRight, mbp.OnMoveExit);
		Etc("BtnBossJump", beT, mbp.btnNhay);
		ETCButton bossAttack = Etc("BtnBossAttack", beT);
		var bossAttackButton = bossAttack.gameObject.AddComponent<ButtonAttack>();
		bossAttackButton.Delay = 0.5f;
		bossAttackButton.Img = bossAttack.GetComponent<Image>();
		// Index 0 of both arrays stays null. BossSkill n fills index n, while its
		// ButtonAttacSkill.Skill is n - 1: BossSkill1 has Skill 0 and is used as ImgSkill1.
		var bossSkills = new Image[4];
		var cooldowns = new Image[4];
		for (int n = 1; n <= 3; n++)
		{
			ETCButton b = Etc("BossSkill" + n, beT);
			var s = b.gameObject.AddComponent<ButtonAttacSkill>();
			s.Delay = 2;
			s.Skill = n - 1;
			s.Img = bossSkills[n] = b.GetComponent<Image>();
			// Each cooldown image is a sibling of its skill button under BossEasyTouch, not a
			// child of it.
			cooldowns[n] = Img("BossSkill" + n + "Cooldown", beT, "cooldown");
		}

		mcb.txtCoinWin = bossCoinWin; mcb.txtCountKillwin = bossKillWin;
		mcb.txtCoinLose = bossCoinLose; mcb.txtCountKillLose = bossKillLose;
		mcb.Topbar = topbarBoss;
		mcb.PanelWin = panelBossWin; mcb.PanelLose = panelBossLose; mcb.PanelPause = panelBossPause;
		mcb.EasyTouch = bossEasy;
		// The boss and background fields point at the inactive templates under Prefabs.
		mcb.Boss1 = shukaku.gameObject; mcb.Boss2 = matatabi.gameObject; mcb.Boss3 = ishobu.gameObject; mcb.Boss4 = songoku.gameObject;
		mcb.BgBoss1 = bgBoss[0]; mcb.BgBoss2 = bgBoss[1]; mcb.BgBoss3 = bgBoss[2]; mcb.BgBoss4 = bgBoss[3];
		mcb.EffeceNo = effectNo;
		mcb.EffectNoPhanthan = effectNoPhanthan;
		mcb.ManEnless = enless;
		mcb.ManBoss = boss;
		mcb.AvatarBoss = avatarBoss;
		// avatarBoss starts on "avatar1", the same cached Sprite as imgAvatarBoss[0]. The list
		// holds avatar1 to avatar4 at indices 0 to 3.
		mcb.imgAvatarBoss = Enumerable.Range(1, 4).Select(i => Spr("avatar" + i)).ToList();

		mbp.attack = "attack"; mbp.move = "run"; mbp.jump = "jump"; mbp.doublejump = "doublejump";
		mbp.ultill = "untill"; mbp.Rasengan = "rasengan"; mbp.die = "die"; mbp.skillbuf = "skillbuf";
		mbp.skillda = "skillda"; mbp.skilldamdat = "damdat"; mbp.skillphanthan = "phanthan";
		mbp.stand = "stand"; mbp.skillluot = "skill luot";
		mbp.speedmove = 6;
		mbp._jump = 1000; // a double jump stays within the camera's view
		mbp.manaBoss = 0.3f;
		mbp.speedcamera = 3;
		mbp.GroundCheck = bossGroundCheck.transform;
		// The masks work out to ground 256, player 512, LinhHon 4096 and boss 2048.
		mbp.LayerCheck = 1 << GroundLayer;
		mbp.LayerPlayer = 1 << PlayerLayer;
		mbp.LinhHonMask = 1 << LinhHonLayer;
		mbp.BossMask = 1 << BossLayer;
		mbp.Untill = untill;
		mbp.PhiTieu = phiTieuBoss;
		mbp.RasenganBoss = rasenganBoss;
		mbp.EffectDanhthuong = bossEffectDanhthuong;
		mbp.Baove = bossBaove;
		mbp.KhoaTrung = khoaTrung;
		mbp.BongPlayer = bossBong;
		mbp.pGiu = pGiu;
		mbp.pGiu2 = pGiu2;
		mbp.DamDat = damDat;
		mbp.PhanThan = phanThan;
		mbp.EffectNoLinhHon = effectNoLinhHon;
		mbp.EffectLuot = effectLuot;
		mbp.EffectPhanThan = effectPhanThan;
		mbp.ImgSkill1 = bossSkills[1]; mbp.ImgSkill2 = bossSkills[2]; mbp.ImgSkill3 = bossSkills[3];
		mbp.ImgHoiCHieuSkill1 = cooldowns[1]; mbp.ImgHoiCHieuSkill2 = cooldowns[2]; mbp.ImgHoiCHieuSkill3 = cooldowns[3];
		mbp.ImgMana = topbarBoss.Mana1;
		mbp.ImgHealthy = topbarBoss.Health1;
		mbp.ImgHealthyBoss = topbarBoss.Health2;

		// ---- ManagerController's fields ----

		manager.Topbar = topbar;
		// One colour per map, 1 to 4. Map 1 uses plain white.
		manager.ColorMap1 = Color.white;
		manager.ColorMap2 = new Color(0.85f, 0.75f, 0.55f, 1);
		manager.ColorMap3 = new Color(0.6f, 0.8f, 1, 1);
		manager.ColorMap4 = new Color(0.75f, 0.75f, 0.75f, 1);
		// The layout list built above, whose order pairs each entry with its Id.
		manager.Enemies = enemies;
		manager.PanelPause = panelPause; manager.PanelHome = panelHome; manager.PanelMaplv = panelMaplv;
		manager.PanelQuest = panelQuest; manager.PanelUpgrade = panelUpgrade; manager.PanelButton = panelButton;
		manager.PanelWin = panelWin; manager.PanelLose = panelLose;
		manager.CoinBg = coinBg;
		manager.Upgrade1 = upgrade1;
		manager.Upgrade2 = upgrade2;
		manager.speed = 5;
		manager.background = backgrounds;
		manager.Player = player;
		manager.Easytouch = easytouch;
		manager.ManBoss = boss;
		manager.ManEnless = enless;
		manager.Chuyencanh = chuyencanh.gameObject;
		manager.EndMap = endMap.transform;
	}
}

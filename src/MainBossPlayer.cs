/*
 * Runs the player character in a boss fight. Touch-button handlers set direction flags or start an
 * attack or skill, FixedUpdate turns the flags into Rigidbody2D velocity, and Update does the
 * ground check, keeps the player between two marker objects and eases the camera. Each action sets
 * a private busy flag, plays a Spine animation and spawns pooled objects; a timed coroutine later
 * clears the flag and picks the stand or move animation, and other handlers read those flags to
 * refuse overlapping actions. XuLyMau and XuLyMana clamp _mau and _mana and push their ratios to
 * the shared Topbar, and when _mau reaches zero CheckLose ends the round through
 * ManagerControllBoss.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PathologicalGames;
public class MainBossPlayer : MonoBehaviour
{
	/// <summary>
	/// Every action sets loop and AnimationName on this component, and assigning AnimationName
	/// switches the clip that is playing.
	/// </summary>
	private SkeletonAnimation ani;

	/// <summary>
	/// The string fields marked SpineAnimation hold animation names chosen in the inspector. The
	/// Rasengan name is played by both SkillRasengan and Phi_Tieu.
	/// </summary>
	[SpineAnimation] public string attack;

	[SpineAnimation] public string move;

	[SpineAnimation] public string jump;

	[SpineAnimation] public string doublejump;

	[SpineAnimation] public string ultill;

	[SpineAnimation] public string Rasengan;

	[SpineAnimation] public string die;

	[SpineAnimation] public string skillbuf;

	[SpineAnimation] public string skillda;

	public float speedmove;

	public bool _isGround;

	[SpineAnimation] public string skilldamdat;

	[SpineAnimation] public string skillphanthan;

	[SpineAnimation] public string stand;

	[SpineAnimation] public string skillluot;
	private Rigidbody2D _rigidbody2D;

	/// <summary>
	/// A tiny box for the ground BoxCast in Update, so the test covers little more than the
	/// GroundCheck point.
	/// </summary>
	private Vector2 _checkSize = new Vector2(0.01f, 0.01f);

	private Vector2 veclocity;

	/// <summary>
	/// Stays true for 0.5 s after a jump. While it is set, move presses and OnMoveExit leave the
	/// jump animation alone.
	/// </summary>
	private bool btn_Jump_bool;

	/// <summary>
	/// Armed by a jump from the ground and cleared by the jump made in the air, which allows
	/// exactly one extra jump per takeoff.
	/// </summary>
	private bool _double_Jump;

	/// <summary>
	/// This and the other private action flags below are set when an action starts and cleared by
	/// that action's coroutine. The handlers check them before starting another action.
	/// </summary>
	private bool _danh_bool;

	private bool _phitieu_bool;

	/// <summary>
	/// While true, XuLyMau ignores every change, heals included.
	/// </summary>
	public bool _baove_bool;

	private bool _damdat_bool;

	private bool _phanthan_bool;

	private bool _luot_bool;

	private bool _rasengan_bool;

	/// <summary>
	/// The camera centre is kept within plus or minus LimitX and LimitY, both computed in Start
	/// from the background and camera sizes.
	/// </summary>
	private float LimitY;

	private float LimitX;

	private Vector2 bgsize;
	private bool facingLeft;

	/// <summary>
	/// Captured in Start. Facing is flipped by negating only the x of this scale.
	/// </summary>
	private Vector3 PlayerScale;

	public Transform GroundCheck;

	public LayerMask LayerCheck;

	public LayerMask LayerPlayer;

	public LayerMask LinhHonMask;

	/// <summary>
	/// Set by OnMoveLeft and OnMoveRight, and cleared by OnMoveExit and by actions that stop
	/// movement. FixedUpdate checks left first, so left wins if both are set.
	/// </summary>
	public bool btn_Left_bool;

	public bool btn_Right_bool;

	public GameObject Untill;

	public GameObject PhiTieu;

	public GameObject RasenganBoss;

	public GameObject EffectDanhthuong;

	public GameObject Baove;

	public Vector3 pos_Player;

	public static MainBossPlayer Ins;

	public Image ImgSkill1;

	public Image ImgSkill2;

	public Image ImgSkill3;

	public Image ImgHoiCHieuSkill1;

	public Image ImgHoiCHieuSkill2;

	public Image ImgHoiCHieuSkill3;

	public Image ImgMana;

	public Image ImgHealthy;

	public Image ImgHealthyBoss;

	/// <summary>
	/// The vertical force added once for each jump, ground or air.
	/// </summary>
	public int _jump;

	public float manaBoss;

	public GameObject bgSize;

	public float speedcamera;

	public GameObject pGiu;

	public GameObject pGiu2;

	public GameObject BongPlayer;

	public GameObject KhoaTrung;

	public GameObject DamDat;

	public GameObject PhanThan;

	public GameObject EffectNoLinhHon;

	public GameObject EffectLuot;

	public GameObject EffectPhanThan;

	/// <summary>
	/// Defaults to 1. OnEnable replaces it with the stored upgrade value.
	/// </summary>
	public float _maxMau = 1f;

	public float _mau;

	public float _maxMana = 1f;

	public float _mana;

	public Coroutine ChangeMauCoroutine;

	public Coroutine ChangManaCoroutine;

	/// <summary>
	/// While true, FixedUpdate applies no movement, most actions refuse to start, and move presses
	/// start khoaPlayer instead. This class only ever clears it.
	/// </summary>
	public bool _khoa_bool;

	/// <summary>
	/// The force pushed onto each projectile spawned by Phi_Tieu, chosen by facing.
	/// </summary>
	private Vector2 _vecPhiRight = new Vector2(1200f, 0f);

	private Vector2 _vecPhiLeft = new Vector2(-1200f, 0f);

	public LayerMask BossMask;

	private void OnEnable()
	{
		_rigidbody2D = GetComponent<Rigidbody2D>();
		_rigidbody2D.velocity = Vector2.zero;
		ani = GetComponent<SkeletonAnimation>();
		ani.loop = true;
		ani.AnimationName = stand;
		btn_Left_bool = false;
		btn_Right_bool = false;
		SetSkill();
		// Both maxima come from PlayerPrefs with a default of 1, and the current values start
		// full.
		_maxMau = PlayerPrefs.GetFloat("upgrade_mau_max", 1f);
		_mau = _maxMau;
		_maxMana = PlayerPrefs.GetFloat("upgrade_mana_max", 1f);
		_mana = _maxMana;
		KhoaTrung.SetActive(false);
		_khoa_bool = false;
		_baove_bool = false;
		Baove.SetActive(false);
		// Clears both direction flags and sets the stand animation, as long as no action or loss
		// is flagged.
		OnMoveExit();
		ManagerControllBoss.Instance.Topbar.Reset();
	}

	/// <summary>
	/// Binds the three entries of UpgradeBoss.Instance.LstChoosed, at indices 0 to 2, to the three
	/// skill buttons, so that list needs at least three items. Each entry's Skill value is stored
	/// on the button and also indexes UpgradeBoss.Instance.Sprites for the button's normal, pressed
	/// and displayed sprite.
	/// </summary>
	private void SetSkill()
	{
		ImgSkill1.GetComponent<ButtonAttacSkill>().Skill = UpgradeBoss.Instance.LstChoosed[0].Skill;
		ImgSkill2.GetComponent<ButtonAttacSkill>().Skill = UpgradeBoss.Instance.LstChoosed[1].Skill;
		ImgSkill3.GetComponent<ButtonAttacSkill>().Skill = UpgradeBoss.Instance.LstChoosed[2].Skill;
		ImgSkill1.GetComponent<ETCButton>().normalSprite = ImgSkill1.GetComponent<ETCButton>().pressedSprite = UpgradeBoss.Instance.Sprites[UpgradeBoss.Instance.LstChoosed[0].Skill];
		ImgSkill2.GetComponent<ETCButton>().normalSprite = ImgSkill2.GetComponent<ETCButton>().pressedSprite = UpgradeBoss.Instance.Sprites[UpgradeBoss.Instance.LstChoosed[1].Skill];
		ImgSkill3.GetComponent<ETCButton>().normalSprite = ImgSkill3.GetComponent<ETCButton>().pressedSprite = UpgradeBoss.Instance.Sprites[UpgradeBoss.Instance.LstChoosed[2].Skill];
		ImgSkill1.sprite = UpgradeBoss.Instance.Sprites[UpgradeBoss.Instance.LstChoosed[0].Skill];
		ImgSkill2.sprite = UpgradeBoss.Instance.Sprites[UpgradeBoss.Instance.LstChoosed[1].Skill];
		ImgSkill3.sprite = UpgradeBoss.Instance.Sprites[UpgradeBoss.Instance.LstChoosed[2].Skill];
		// The cooldown overlay images reuse the same sprite as their skill button.
		ImgHoiCHieuSkill1.sprite = ImgSkill1.sprite;
		ImgHoiCHieuSkill2.sprite = ImgSkill2.sprite;
		ImgHoiCHieuSkill3.sprite = ImgSkill3.sprite;
	}

	private void Awake()
	{
		// Set in Awake so the instance is reachable through Ins before any Start method runs.
		Ins = this;
	}

	/// <summary>
	/// Adds value to _mau, where negative means damage, then clamps to the range 0 to _maxMau. For
	/// example, with _maxMau 1 and _mau 0.3, a change of -0.4 gives -0.1, which clamps to 0 and
	/// starts CheckLose, and the Topbar then shows 0. Nothing changes after a loss or while the
	/// shield is up.
	/// </summary>
	public void XuLyMau(float value)
	{
		if (ManagerControllBoss.Instance._check_lose)
		{
			return;
		}
		if (_baove_bool)
		{
			return;
		}
		_mau += value;
		if (_mau <= 0f)
		{
			_mau = 0f;
			StartCoroutine(CheckLose());
		}
		else if (_mau > _maxMau)
		{
			_mau = _maxMau;
		}
		ManagerControllBoss.Instance.Topbar.ValueHealth1 = _mau / _maxMau;
	}

	private IEnumerator CheckLose()
	{
		// A zero wait defers the check to the next frame, so a heal in the same frame cancels the
		// loss. A win already flagged also wins over the loss, and a loss already flagged by a hit
		// in the same frame is not run twice.
		yield return new WaitForSeconds(0f);
		if (!(_mau > 0f) && !ManagerControllBoss.Instance._check_win && !ManagerControllBoss.Instance._check_lose)
		{
			ManagerControllBoss.Instance._check_lose = true;
			SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.playerDie);
			ManagerControllBoss.Instance.CurrentBoss.EndGame();
			ani.loop = false;
			ani.AnimationName = die;
			_rigidbody2D.velocity = Vector2.zero;
			ManagerControllBoss.Instance.EasyTouch.SetActive(false);
			// After one second of the death animation, the lose panel is filled with the stored
			// coin count and the kill count, then shown.
			yield return new WaitForSeconds(1f);
			ManagerControllBoss.Instance.txtCoinLose.text = PlayerPrefs.GetInt("coin", 0).ToString();
			ManagerControllBoss.Instance.txtCountKillLose.text = PlayerController.Instance.countKill.ToString();
			ManagerControllBoss.Instance.PanelLose.SetActive(true);
			ManagerAds.ShowAdmobFull();
			AdMobAndroid.hideBanner(false);
			UpgradeBoss.Instance.ImageSmartBanner.SetActive(true);
		}
	}

	/// <summary>
	/// Like XuLyMau but with no guards. For example, with _maxMana 2 and _mana 1.5, adding 1 gives
	/// 2.5, which clamps to 2, so the bar shows a ratio of 1.
	/// </summary>
	public void XuLyMana(float value)
	{
		_mana += value;
		if (_mana <= 0f)
		{
			_mana = 0f;
		}
		else if (_mana > _maxMana)
		{
			_mana = _maxMana;
		}
		ManagerControllBoss.Instance.Topbar.ValueMana1 = _mana / _maxMana;
	}

	private void Start()
	{
		// The scene must contain a background named from the stored "lv" value, or the next line
		// fails on a null object.
		bgSize = GameObject.Find("Bgboss" + PlayerPrefs.GetInt("lv", 1) + "(Clone)001");
		bgsize = bgSize.GetComponent<SpriteRenderer>().bounds.size;
		// These are half the background size minus half the view size. For example, a background
		// 40 wide with orthographicSize 5 and aspect 16/9 gives LimitX = 20 − 8.89 ≈ 11.11.
		LimitY = bgsize.y / 2f - Camera.main.orthographicSize;
		LimitX = bgsize.x / 2f - Camera.main.aspect * Camera.main.orthographicSize;
		facingLeft = false;
		PlayerScale = transform.localScale;
	}

	private void Update()
	{
		// With a zero direction, the cast acts as an overlap test of the tiny box at GroundCheck
		// against LayerCheck.
		_isGround = Physics2D.BoxCast(GroundCheck.position, _checkSize, 180f, Vector2.zero, 0.1f, LayerCheck);
		pos_Player = transform.position;
		if (_isGround)
		{
			BongPlayer.SetActive(true);
		}
		else
		{
			BongPlayer.SetActive(false);
		}
		InputKey();
		UpdateCameraPos();
		// Runs after movement and pins x between the pGiu and pGiu2 markers.
		if (transform.position.x <= pGiu.transform.position.x)
		{
			transform.position = new Vector3(pGiu.transform.position.x, transform.position.y, transform.position.z);
		}
		else if (transform.position.x >= pGiu2.transform.position.x)
		{
			transform.position = new Vector3(pGiu2.transform.position.x, transform.position.y, transform.position.z);
		}
	}

	private void InputKey()
	{
		if (ManagerControllBoss.Instance._check_lose)
		{
		}
	}

	/// <summary>
	/// Picks a camera target 3 units from the player toward the boss, and only when the two are
	/// more than 3 units apart. Otherwise the target is the camera's current position, so the
	/// camera holds still.
	/// </summary>
	private void UpdateCameraPos()
	{
		Vector2 bossPosition = BossBasic.Instance.transform.position;
		Vector2 playerPosition = transform.position;
		Transform cameraTransform = Camera.main.transform;
		Vector3 target = cameraTransform.position;
		// For example, a player at x 0 and a boss at x 5 are 5 apart, so the target x is 3. The y
		// of the target is only ever changed by the clamp below.
		if (playerPosition.x < bossPosition.x && -playerPosition.x + bossPosition.x > 3f)
		{
			target = new Vector3(playerPosition.x + 3f, cameraTransform.position.y, cameraTransform.position.z);
		}
		else if (playerPosition.x - bossPosition.x > 3f)
		{
			target = new Vector3(playerPosition.x - 3f, cameraTransform.position.y, cameraTransform.position.z);
		}
		if (target.x > LimitX)
		{
			target.x = LimitX;
		}
		else if (target.x < -LimitX)
		{
			target.x = -LimitX + 1f;
		}
		if (target.y > LimitY)
		{
			target.y = LimitY;
		}
		else if (target.y < -LimitY)
		{
			target.y = -LimitY - 1f;
		}
		// The Lerp factor is deltaTime times speedcamera, so each frame closes a fraction of the
		// gap, which gives an eased follow.
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, target, Time.deltaTime * speedcamera);
	}

	private void FixedUpdate()
	{
		// Returning while dashing keeps the dash velocity set by SkillLuot from being overwritten
		// here.
		if (_khoa_bool || ManagerControllBoss.Instance._check_lose || ManagerControllBoss.Instance._check_win || _luot_bool)
		{
			return;
		}
		// Starts from the current velocity so the vertical part, from gravity and jump forces, is
		// kept.
		veclocity = _rigidbody2D.velocity;
		if (btn_Left_bool)
		{
			veclocity.x = -speedmove;
			_rigidbody2D.gravityScale = 8f;
			// The attacks read facingLeft to aim to the left.
			transform.localScale = new Vector3(-PlayerScale.x, PlayerScale.y, PlayerScale.z);
			facingLeft = true;
		}
		else if (btn_Right_bool)
		{
			veclocity.x = speedmove;
			_rigidbody2D.gravityScale = 8f;
			if (facingLeft)
			{
				transform.localScale = new Vector3(PlayerScale.x, PlayerScale.y, PlayerScale.z);
				facingLeft = false;
			}
		}
		else if (_isGround)
		{
			veclocity = new Vector2(0f, veclocity.y);
			// While grounded with no input, gravity is switched off. Any move input, or being in
			// the air, sets it back to 8.
			_rigidbody2D.gravityScale = 0f;
		}
		else
		{
			// In the air with no input, x speed decays by 0.1 per physics step; for example, 5
			// reaches 0 after 50 steps.
			veclocity.x = Mathf.MoveTowards(veclocity.x, 0f, 0.1f);
			_rigidbody2D.gravityScale = 8f;
		}
		_rigidbody2D.velocity = veclocity;
	}

	public void OnMoveLeft()
	{
		// Movement presses are ignored during a melee attack, a throw, a ground skill or a dash.
		if (_danh_bool || _phitieu_bool || _damdat_bool || _luot_bool)
		{
			return;
		}
		if (_khoa_bool)
		{
			// Each press while locked starts another 5 s khoaPlayer coroutine.
			StartCoroutine(khoaPlayer());
			return;
		}
		// The move animation is only started on the ground and outside the jump window, so jump
		// animations are not cut off.
		if (!btn_Jump_bool && _isGround)
		{
			ani.loop = true;
			ani.AnimationName = move;
		}
		btn_Left_bool = true;
	}

	public void OnMoveRight()
	{
		if (_danh_bool || _phitieu_bool || _damdat_bool || _luot_bool)
		{
			return;
		}
		if (_khoa_bool)
		{
			StartCoroutine(khoaPlayer());
			return;
		}
		if (!btn_Jump_bool && _isGround)
		{
			ani.loop = true;
			ani.AnimationName = move;
		}
		btn_Right_bool = true;
	}

	private IEnumerator khoaPlayer()
	{
		yield return new WaitForSeconds(5f);
		_khoa_bool = false;
		KhoaTrung.SetActive(false);
	}

	public void OnMoveExit()
	{
		// Called on button release. The stand animation is only set when no action is running, but
		// both direction flags are always cleared.
		if (!btn_Jump_bool && !_phitieu_bool && !_danh_bool && !ManagerControllBoss.Instance._check_lose && !_luot_bool && !_damdat_bool)
		{
			ani.loop = true;
			ani.AnimationName = stand;
		}
		btn_Left_bool = false;
		btn_Right_bool = false;
	}

	public void btnNhay()
	{
		if (!_khoa_bool && !_damdat_bool && !ManagerControllBoss.Instance._check_lose)
		{
			if (_isGround)
			{
				btn_Jump_bool = true;
				ani.loop = false;
				ani.AnimationName = jump;
				SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Jump);
				_rigidbody2D.AddForce(new Vector2(0f, _jump));
				// boolNhay is started by name so that StopCoroutine by name can restart its 0.5 s
				// timer on every jump.
				StopCoroutine("boolNhay");
				StartCoroutine("boolNhay");
				_double_Jump = true;
			}
			else if (_double_Jump)
			{
				btn_Jump_bool = true;
				StopCoroutine("boolNhay");
				StartCoroutine("boolNhay");
				ani.loop = true;
				ani.AnimationName = doublejump;
				SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.doubleJump);
				// Velocity is zeroed before the second jump, so its height does not depend on how
				// fast the body was falling.
				_rigidbody2D.velocity = Vector2.zero;
				_rigidbody2D.AddForce(new Vector2(0f, _jump));
				_double_Jump = false;
			}
		}
	}

	private IEnumerator boolNhay()
	{
		yield return new WaitForSeconds(0.5f);
		ani.loop = true;
		if (!_phitieu_bool && !_danh_bool && !ManagerControllBoss.Instance._check_lose && !_luot_bool)
		{
			ani.AnimationName = stand;
		}
		btn_Jump_bool = false;
	}

	/// <summary>
	/// A melee hit. It stops movement, spawns a slash effect 1 unit to the facing side and tests a
	/// radius-2 circle centred 1 unit up and 1 unit to that side. A zero-distance cast acts as an
	/// overlap test and reports at most one collider per mask. A boss hit costs the boss 0.02, and
	/// a LinhHonMask hit spawns an effect and despawns that object into the "poolboss" pool.
	/// </summary>
	public void btnDanh()
	{
		if (_danh_bool || _damdat_bool)
		{
			return;
		}
		SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Danhthuong);
		btn_Left_bool = false;
		btn_Right_bool = false;
		ani.loop = false;
		ani.AnimationName = attack;
		if (!facingLeft)
		{
			PoolManager.Pools["vukhi"].Spawn(EffectDanhthuong, transform.position + new Vector3(1f, 2f), Quaternion.identity).GetComponent<SpriteRenderer>().flipX = false;
			RaycastHit2D bossHit = Physics2D.CircleCast(transform.position + new Vector3(1f, 1f, 0f), 2f, Vector2.zero, 0f, BossMask);
			RaycastHit2D spiritHit = Physics2D.CircleCast(transform.position + new Vector3(1f, 1f, 0f), 2f, Vector2.zero, 0f, LinhHonMask);
			if (bossHit.collider != null)
			{
				BossBasic.Instance.XuLyMau(-0.02f);
			}
			if (spiritHit.collider != null)
			{
				PoolManager.Pools["Effect"].Spawn(EffectNoLinhHon, spiritHit.transform.position, Quaternion.identity);
				PoolManager.Pools["poolboss"].Despawn(spiritHit.transform);
			}
		}
		else
		{
			PoolManager.Pools["vukhi"].Spawn(EffectDanhthuong, transform.position + new Vector3(-1f, 2f), Quaternion.identity).GetComponent<SpriteRenderer>().flipX = true;
			RaycastHit2D bossHit = Physics2D.CircleCast(transform.position + new Vector3(-1f, 1f, 0f), 2f, Vector2.zero, 0f, BossMask);
			RaycastHit2D spiritHit = Physics2D.CircleCast(transform.position + new Vector3(-1f, 1f, 0f), 2f, Vector2.zero, 0f, LinhHonMask);
			if (bossHit.collider != null)
			{
				BossBasic.Instance.XuLyMau(-0.02f);
			}
			if (spiritHit.collider != null)
			{
				PoolManager.Pools["Effect"].Spawn(EffectNoLinhHon, spiritHit.transform.position, Quaternion.identity);
				PoolManager.Pools["poolboss"].Despawn(spiritHit.transform);
			}
		}
		_danh_bool = true;
		StopCoroutine("boolDanh");
		StartCoroutine("boolDanh");
	}

	private IEnumerator boolDanh()
	{
		// After 0.25 s the animation becomes stand if no direction is held, otherwise move, unless
		// the round is lost.
		yield return new WaitForSeconds(0.25f);
		ani.loop = true;
		if (!btn_Left_bool && !btn_Right_bool && !ManagerControllBoss.Instance._check_lose && !_luot_bool)
		{
			ani.AnimationName = stand;
		}
		else if (!ManagerControllBoss.Instance._check_lose)
		{
			ani.AnimationName = move;
		}
		_danh_bool = false;
	}

	/// <summary>
	/// Restarting BaoveEnd means a second activation runs the full duration again from now.
	/// </summary>
	public void Bao_ve()
	{
		_baove_bool = true;
		Baove.SetActive(true);
		StopCoroutine("BaoveEnd");
		StartCoroutine("BaoveEnd");
	}

	private IEnumerator BaoveEnd()
	{
		// The shield duration comes from PlayerPrefs, defaulting to 3 s.
		float time = PlayerPrefs.GetFloat("timebaove", 3f);
		yield return new WaitForSeconds(time);
		_baove_bool = false;
		Baove.SetActive(false);
	}

	public void Dam_dat()
	{
		if (!_damdat_bool && !_luot_bool && !_phanthan_bool && !_rasengan_bool && !_phitieu_bool && (!_khoa_bool || ManagerControllBoss.Instance._check_lose || _luot_bool))
		{
			SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.DamDat);
			_damdat_bool = true;
			ani.loop = false;
			ani.AnimationName = skilldamdat;
			StartCoroutine(boolUnTill());
		}
	}

	/// <summary>
	/// The DamDat object is spawned 0.4 s after the call, 3 units to the facing side, and the busy
	/// flag stays set for a further 1 s. This coroutine is started from an IEnumerator, not by
	/// name, so it cannot be stopped by name; the flag alone prevents overlaps.
	/// </summary>
	private IEnumerator boolUnTill()
	{
		yield return new WaitForSeconds(0.4f);
		if (!facingLeft)
		{
			PoolManager.Pools["vukhi"].Spawn(DamDat, transform.position + new Vector3(3f, 0f, 0f), Quaternion.identity);
		}
		else
		{
			PoolManager.Pools["vukhi"].Spawn(DamDat, transform.position + new Vector3(-3f, 0f, 0f), Quaternion.identity);
		}
		yield return new WaitForSeconds(1f);
		ani.loop = true;
		if (!btn_Left_bool && !btn_Right_bool && !ManagerControllBoss.Instance._check_lose)
		{
			ani.AnimationName = stand;
		}
		else if (!ManagerControllBoss.Instance._check_lose)
		{
			ani.AnimationName = move;
		}
		_damdat_bool = false;
	}

	/// <summary>
	/// Spawns three projectiles stepped diagonally at offsets (2, 1.6), (1, 1.2) and (0, 0.8)
	/// toward the facing side, each pushed with the 1200 force in that direction.
	/// </summary>
	public void Phi_Tieu()
	{
		if (!_damdat_bool && !_luot_bool && !_phanthan_bool && !_rasengan_bool && !_phitieu_bool && !_khoa_bool)
		{
			SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.rasengan);
			if (!facingLeft)
			{
				PoolManager.Pools["vukhi"].Spawn(PhiTieu, transform.position + new Vector3(2f, 1.6f, 0f), Quaternion.identity).GetComponent<Rigidbody2D>()
					.AddForce(_vecPhiRight);
				PoolManager.Pools["vukhi"].Spawn(PhiTieu, transform.position + new Vector3(1f, 1.2f, 0f), Quaternion.identity).GetComponent<Rigidbody2D>()
					.AddForce(_vecPhiRight);
				PoolManager.Pools["vukhi"].Spawn(PhiTieu, transform.position + new Vector3(0f, 0.8f, 0f), Quaternion.identity).GetComponent<Rigidbody2D>()
					.AddForce(_vecPhiRight);
			}
			else
			{
				PoolManager.Pools["vukhi"].Spawn(PhiTieu, transform.position + new Vector3(-2f, 1.6f, 0f), Quaternion.identity).GetComponent<Rigidbody2D>()
					.AddForce(_vecPhiLeft);
				PoolManager.Pools["vukhi"].Spawn(PhiTieu, transform.position + new Vector3(-1f, 1.2f, 0f), Quaternion.identity).GetComponent<Rigidbody2D>()
					.AddForce(_vecPhiLeft);
				PoolManager.Pools["vukhi"].Spawn(PhiTieu, transform.position + new Vector3(-0f, 0.8f, 0f), Quaternion.identity).GetComponent<Rigidbody2D>()
					.AddForce(_vecPhiLeft);
			}
			_phitieu_bool = true;
			ani.AnimationName = Rasengan;
			StopCoroutine("boolPhitieu");
			StartCoroutine("boolPhitieu");
		}
	}

	private IEnumerator boolPhitieu()
	{
		yield return new WaitForSeconds(0.5f);
		ani.loop = true;
		if (!btn_Left_bool && !btn_Right_bool && !ManagerControllBoss.Instance._check_lose)
		{
			ani.AnimationName = stand;
		}
		else if (!ManagerControllBoss.Instance._check_lose)
		{
			ani.AnimationName = move;
		}
		_phitieu_bool = false;
	}

	/// <summary>
	/// Spawns a copy and an effect at three points along x from BossBasic.Instance.posBoss. The
	/// integer Random.Range excludes its maximum, so the first offset is 5 to 8 and the third is 4
	/// to 9 units to the right.
	/// </summary>
	public void Phan_Than()
	{
		if (!_damdat_bool && !_luot_bool && !_phanthan_bool && !_rasengan_bool && !_phitieu_bool && !_khoa_bool)
		{
			SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.DamDat);
			btn_Left_bool = false;
			btn_Right_bool = false;
			_phanthan_bool = true;
			ani.loop = false;
			ani.AnimationName = skillphanthan;
			int rightOffset = Random.Range(5, 9);
			PoolManager.Pools["Effect"].Spawn(EffectPhanThan, BossBasic.Instance.posBoss + new Vector3(rightOffset, 0f, 0f), Quaternion.identity);
			PoolManager.Pools["vukhi"].Spawn(PhanThan, BossBasic.Instance.posBoss + new Vector3(rightOffset, 0f, 0f), Quaternion.identity);
			int leftOffset = Random.Range(-4, -10);
			PoolManager.Pools["Effect"].Spawn(EffectPhanThan, BossBasic.Instance.posBoss + new Vector3(leftOffset, 0f, 0f), Quaternion.identity);
			PoolManager.Pools["vukhi"].Spawn(PhanThan, BossBasic.Instance.posBoss + new Vector3(leftOffset, 0f, 0f), Quaternion.identity);
			int rightOffset2 = Random.Range(4, 10);
			PoolManager.Pools["Effect"].Spawn(EffectPhanThan, BossBasic.Instance.posBoss + new Vector3(rightOffset2, 0f, 0f), Quaternion.identity);
			PoolManager.Pools["vukhi"].Spawn(PhanThan, BossBasic.Instance.posBoss + new Vector3(rightOffset2, 0f, 0f), Quaternion.identity);
			StopCoroutine("boolPhanthan");
			StartCoroutine("boolPhanthan");
		}
	}

	private IEnumerator boolPhanthan()
	{
		yield return new WaitForSeconds(0.5f);
		ani.loop = true;
		if (!btn_Left_bool && !btn_Right_bool && !ManagerControllBoss.Instance._check_lose)
		{
			ani.AnimationName = stand;
		}
		else if (!ManagerControllBoss.Instance._check_lose)
		{
			ani.AnimationName = move;
		}
		_phanthan_bool = false;
	}

	/// <summary>
	/// A dash at 16 units per second toward the facing side. FixedUpdate skips while _luot_bool is
	/// set, so the speed holds for 0.6 s, about 9.6 units if nothing blocks it. The effect's x
	/// scale is negated when facing right.
	/// </summary>
	public void SkillLuot()
	{
		if (!_danh_bool && !_damdat_bool && !_luot_bool && !_phanthan_bool && !_rasengan_bool && !_phitieu_bool && !_khoa_bool)
		{
			SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.btnLuot);
			btn_Left_bool = false;
			btn_Right_bool = false;
			_luot_bool = true;
			ani.loop = false;
			ani.AnimationName = skillluot;
			if (!facingLeft)
			{
				PoolManager.Pools["Effect"].Spawn(EffectLuot, transform.position, Quaternion.identity).localScale = new Vector3(-2f, 2f, 2f);
				_rigidbody2D.velocity = new Vector2(16f, 0f);
			}
			else
			{
				PoolManager.Pools["Effect"].Spawn(EffectLuot, transform.position, Quaternion.identity).localScale = new Vector3(2f, 2f, 2f);
				_rigidbody2D.velocity = new Vector2(-16f, 0f);
			}
			StartCoroutine(boolluot());
		}
	}

	private IEnumerator boolluot()
	{
		yield return new WaitForSeconds(0.6f);
		// Stops the body at the end of the dash, before normal movement resumes.
		_rigidbody2D.velocity = Vector2.zero;
		ani.loop = true;
		if (!btn_Left_bool && !btn_Right_bool && !ManagerControllBoss.Instance._check_lose)
		{
			ani.AnimationName = stand;
		}
		else if (!ManagerControllBoss.Instance._check_lose)
		{
			ani.AnimationName = move;
		}
		_luot_bool = false;
	}

	/// <summary>
	/// Launches one projectile with a force of 1000 toward the facing side. Unlike the other
	/// skills, it does not check _danh_bool.
	/// </summary>
	public void SkillRasengan()
	{
		if (_damdat_bool || _luot_bool || _phanthan_bool || _rasengan_bool || _phitieu_bool || _khoa_bool)
		{
			return;
		}
		SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.untill);
		if (!facingLeft)
		{
			PoolManager.Pools["vukhi"].Spawn(RasenganBoss, transform.position + new Vector3(1f, 2f), Quaternion.identity).GetComponent<Rigidbody2D>()
				.AddForce(new Vector2(1000f, 0f));
		}
		else
		{
			PoolManager.Pools["vukhi"].Spawn(RasenganBoss, transform.position + new Vector3(-0f, 2f), Quaternion.identity).GetComponent<Rigidbody2D>()
				.AddForce(new Vector2(-1000f, 0f));
		}
		_rasengan_bool = true;
		ani.AnimationName = Rasengan;
		StopCoroutine("boolRasengan");
		StartCoroutine("boolRasengan");
	}

	private IEnumerator boolRasengan()
	{
		yield return new WaitForSeconds(0.5f);
		ani.loop = true;
		if (!btn_Left_bool && !btn_Right_bool && !ManagerControllBoss.Instance._check_lose && !_luot_bool)
		{
			ani.AnimationName = stand;
		}
		else if (!ManagerControllBoss.Instance._check_lose)
		{
			ani.AnimationName = move;
		}
		_rasengan_bool = false;
	}

	/// <summary>
	/// Damage by tag: "bsk1" and "luamatatabi" take 0.2, "bboom" takes 0.4 and "linhhon" takes 0.1.
	/// With _maxMau 1, a "bboom" hit removes 40% of a full bar, and none of these apply while the
	/// shield is up.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "bsk1")
		{
			XuLyMau(-0.2f);
		}
		else if (other.tag == "bboom")
		{
			XuLyMau(-0.4f);
		}
		else if (other.tag == "linhhon")
		{
			XuLyMau(-0.1f);
		}
		else if (other.tag == "luamatatabi")
		{
			XuLyMau(-0.2f);
		}
	}
}

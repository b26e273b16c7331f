/*
 * Base behaviour for a boss enemy: it keeps the boss's health, lowers it when weapon triggers
 * touch the boss, shows it on the top bar and flashes the boss's material on each change. OnEnable
 * registers the boss with ManagerControllBoss, sets the avatar and resets health and visuals.
 * XuLyMau is the one path for health changes, and when health reaches zero it starts CheckWin.
 * CheckWin records progress in PlayerPrefs, plays the die animation and opens the win panel, once
 * per win because of the manager's _check_win flag.
 */
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;

public class BossBasic : MonoBehaviour
{
	public GameObject ShukakuEffectBom;

	public static BossBasic Instance;

	/// <summary>
	/// Current health; reset to _maxmauBoss on enable and clamped at zero by XuLyMau. _maxmauBoss
	/// is the divisor for the top bar fraction.
	/// </summary>
	public float _mauBoss;

	public float _maxmauBoss;

	private Coroutine ChangeMauCoroutine;

	public Vector3 posBoss;

	public SkeletonAnimation skeleton;

	public Material material;

	public int idBoss;

	public virtual void OnEnable()
	{
		// idBoss 1 to 4 selects avatar index idBoss minus 1; any other id leaves the previous
		// sprite in place.
		if (idBoss == 1)
		{
			ManagerControllBoss.Instance.AvatarBoss.sprite = ManagerControllBoss.Instance.imgAvatarBoss[0];
		}
		else if (idBoss == 2)
		{
			ManagerControllBoss.Instance.AvatarBoss.sprite = ManagerControllBoss.Instance.imgAvatarBoss[1];
		}
		else if (idBoss == 3)
		{
			ManagerControllBoss.Instance.AvatarBoss.sprite = ManagerControllBoss.Instance.imgAvatarBoss[2];
		}
		else if (idBoss == 4)
		{
			ManagerControllBoss.Instance.AvatarBoss.sprite = ManagerControllBoss.Instance.imgAvatarBoss[3];
		}
		ManagerControllBoss.Instance.CurrentBoss = this;
		// Resetting health, time scale and tint here undoes the slowed die state from an earlier
		// run of this boss.
		_mauBoss = _maxmauBoss;
		skeleton = GetComponent<SkeletonAnimation>();
		skeleton.timeScale = 1f;
		material.color = Color.white;
	}

	public virtual void Awake()
	{
		// Each boss overwrites the static Instance as it awakes, so the last one awakened is the
		// one it refers to.
		Instance = this;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		posBoss = transform.position;
	}

	/// <summary>
	/// value is added, so damage is negative. Example with max 1: health 0.15 and a -0.2 hit gives
	/// -0.05, clamped to 0, CheckWin starts and the bar shows 0. Every call starts its own flash
	/// coroutine, so quick hits run several flashes over each other.
	/// </summary>
	public void XuLyMau(float value)
	{
		_mauBoss += value;
		if (_mauBoss <= 0f)
		{
			_mauBoss = 0f;
			StartCoroutine(CheckWin());
		}
		ManagerControllBoss.Instance.Topbar.ValueHealth2 = _mauBoss / _maxmauBoss;
		StartCoroutine(DoimauGameObj());
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		// Damage by tag is 0.1, 0.05, 0.05 and 0.2. Only the phanthan and rasengan objects are
		// returned to the "vukhi" pool here.
		if (other.tag == "damdat")
		{
			XuLyMau(-0.1f);
		}
		else if (other.tag == "phitieub")
		{
			XuLyMau(-0.05f);
		}
		else if (other.tag == "phanthan")
		{
			PoolManager.Pools["Effect"].Spawn(ManagerControllBoss.Instance.EffectNoPhanthan, other.transform.position, Quaternion.identity);
			PoolManager.Pools["vukhi"].Despawn(other.transform);
			XuLyMau(-0.05f);
		}
		else if (other.tag == "rasengan")
		{
			PoolManager.Pools["vukhi"].Despawn(other.transform);
			XuLyMau(-0.2f);
		}
	}

	private IEnumerator CheckWin()
	{
		// Waits at least one frame, then checks health again before declaring the win. A win
		// already flagged is not run again by a hit during the die animation.
		yield return new WaitForSeconds(0f);
		if (_mauBoss <= 0f && !ManagerControllBoss.Instance._check_win)
		{
			SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.bossDie);
			// indexBoss is idBoss plus 2, so boss 1 saves slot 3 and boss 3 saves slot 5; boss 4
			// saves nothing.
			int indexBoss = 2 + idBoss;
			if (idBoss <= 3)
			{
				UpgradeBoss.Instance.SaveOpen(indexBoss, 1);
			}
			ManagerControllBoss.Instance._check_win = true;
			// max_lv and killboss are only raised, never lowered, by a win.
			if (PlayerPrefs.GetInt("max_lv", 1) < idBoss + 1)
			{
				PlayerPrefs.SetInt("max_lv", idBoss + 1);
			}
			if (idBoss == 1 && PlayerPrefs.GetInt("killboss") < 1)
			{
				PlayerPrefs.SetInt("killboss", 1);
			}
			else if (idBoss == 2 && PlayerPrefs.GetInt("killboss") < 2)
			{
				PlayerPrefs.SetInt("killboss", 2);
			}
			else if (idBoss == 3 && PlayerPrefs.GetInt("killboss") < 3)
			{
				PlayerPrefs.SetInt("killboss", 3);
			}
			else if (idBoss == 4 && PlayerPrefs.GetInt("killboss") < 4)
			{
				PlayerPrefs.SetInt("killboss", 4);
			}
			ManagerControllBoss.Instance.txtCoinWin.text = PlayerPrefs.GetInt("coin", 0).ToString();
			ManagerControllBoss.Instance.txtCountKillwin.text = PlayerController.Instance.countKill.ToString();
			skeleton.timeScale = 0.2f;
			skeleton.loop = false;
			skeleton.AnimationName = "die";
			ManagerControllBoss.Instance.EasyTouch.SetActive(false);
			// The win panel appears one second after the die animation starts at one fifth speed.
			yield return new WaitForSeconds(1f);
			ManagerControllBoss.Instance.PanelWin.SetActive(true);
			CancelInvoke();
			ManagerAds.ShowAdmobFull();
			AdMobAndroid.hideBanner(false);
			UpgradeBoss.Instance.ImageSmartBanner.SetActive(true);
		}
	}

	/// <summary>
	/// Five steps 0.1 seconds apart give tint, white, tint, white, tint, then a final white, about
	/// half a second in all.
	/// </summary>
	private IEnumerator DoimauGameObj()
	{
		bool check = false;
		int count = 5;
		while (true)
		{
			if (count <= 0)
			{
				if (material != null)
				{
					material.color = Color.white;
				}
				yield break;
			}
			if (check)
			{
				if (material != null)
				{
					material.color = Color.white;
				}
			}
			else if (material != null)
			{
				material.color = new Color(1f, 0.5f, 0.5f, 1f);
			}
			check = !check;
			count--;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void EndGame()
	{
		CancelInvoke();
	}

	/// <summary>
	/// Stopping all coroutines here drops any running flash or CheckWin; OnEnable puts the tint
	/// back to white.
	/// </summary>
	public void OnDisable()
	{
		CancelInvoke();
		StopAllCoroutines();
	}
}

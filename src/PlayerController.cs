/*
 * Player singleton: Awake publishes Instance, through which the enemies and projectiles read
 * posplayer, PLayerMask and _baove_bool and call XuLyMau, QuestKillEnemy and CheckWin. Every frame
 * Update pins x to the start position, tests ground contact and picks a Spine animation, checking
 * the attack flags first and vertical velocity after. The public attack, shield and jump methods
 * set those flags, and timed coroutines clear them. Pickups and hits move _mau and _mana through
 * XuLyMau and XuLyMana, which clamp them and send 0 to 1 ratios to the top bar; _mau reaching zero
 * leads to CheckLose, and countKill reaching slCountKill to the win.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class PlayerController : MonoBehaviour
{
    public GameObject VuKhi1;
    public GameObject UltiPrefab;
    public GameObject ThanhChan;
    public Transform Map;
    public float JumpForce;
    /// <summary>
    /// Built once in Start from JumpForce as a purely upward force, so later edits to JumpForce do
    /// not reach it.
    /// </summary>
    Vector2 _jumpForce;
    Rigidbody2D _rigid;
    public Transform GroundCheck;
    public LayerMask LayerCheck;
    bool _isGround;
    public LayerMask EnemyMask;
    public GameObject EffectBaove;
    [SpineAnimation] public string RunAni;
    [SpineAnimation] public string JumpAni;
    [SpineAnimation] public string DoubleJumpAni;
    [SpineAnimation] public string RasenganAni;
    [SpineAnimation] public string UntilAni;
    [SpineAnimation] public string DanhthuongAni;
    [SpineAnimation] public string DieAni;
    bool _danhthuong_bool = false;
    bool _rasengan_bool = false;
    bool _untill_bool = false;
    SkeletonAnimation PlayerAni;
    bool _canDoubleJump = false;
    public GameObject RaSenGan;
    public GameObject Untill;
    public GameObject DanEnemy;
    public GameObject EffectMauEnemy;
    public GameObject EffectDanhthuong;
    public GameObject EffectMatmau;
    public GameObject EffectCoin;
    public List<GameObject> ImageMatmau;
    /// <summary>
    /// A 0.01 box for the ground test in Update, so grounding is close to a point check at
    /// GroundCheck.
    /// </summary>
    Vector2 _checkSize = new Vector2(0.01f, 0.01f);

    public Image ImgHealthy;
    public Image ImgDanhthuong;
    public Image ImgRasengan;
    public Image ImgUntill;
    public Image Imgmana;
    public Image ImgBaove;
    public float manaRasengan;
    public float manaUntill;
    public float manaBaove;

    public int _coin;
    public float _mau;
    public float _mana;
    public float _maxMau = 1;
    public float _maxMana = 1;

    public Coroutine ChangeMauCoroutine;
    public Coroutine ChangManaCoroutine;

    /// <summary>
    /// Set in Awake; the enemy and projectile scripts reach the player through it.
    /// </summary>
    public static PlayerController Instance;
    /// <summary>
    /// Refreshed each Update even while dead; enemies subtract its x from their own to choose
    /// attack or idle.
    /// </summary>
    public Vector3 posplayer;
    public LayerMask PLayerMask;
    public Text txtCoin;
    public Text txtTime;
    public Text txtCountKill;
    public Text txtSlCountKill;
    /// <summary>
    /// While true, enemy contact, CheckChem hits and kunai hits deal no damage; Baove sets it and
    /// boolBaove clears it.
    /// </summary>
    public bool _baove_bool;

    public GameObject BongPlayer;

    public GameObject Shuriken;

    public int countKill;
    public int slCountKill;
    /// <summary>
    /// Set by CheckLose and cleared by HoiSinh or HoiSinh2; while true, the input methods and the
    /// trigger handler return early and Update stops changing animations.
    /// </summary>
    public bool PlayerDie;
    /// <summary>
    /// Once CheckWin sets it, XuLyMau and XuLyMana ignore every change.
    /// </summary>
    public bool _win_bool;
    public Text coin_win;
    public Text time_win;
    public Text countkill_win;

    public Text coin_lose;
    public Text time_lose;
    public Text countkill_lose;

    /// <summary>
    /// Reset to 2 on enable and on a win; CheckLose reads it before decrementing, so starting from
    /// 2 the first death shows BtnAdsVideo and the second hides it.
    /// </summary>
    public int Mang;
    public GameObject BtnAdsVideo;
    /// <summary>
    /// Runs on each enable: loads the upgrade maxima, refills _mau and _mana, fills the skill
    /// images (PlayDanhThuong needs exactly 1) and resets the camera and the top bar.
    /// </summary>
    void OnEnable()
    {
        Mang = 2;
        _maxMau = PlayerPrefs.GetFloat("upgrade_mau_max", 1);
        _mau = _maxMau;
        _maxMana = PlayerPrefs.GetFloat("upgrade_mana_max", 1);
        _mana = _maxMana;
        ImgBaove.fillAmount = 1;
        ImgDanhthuong.fillAmount = 1;
        ImgRasengan.fillAmount = 1;
        ImgUntill.fillAmount = 1;
        Camera.main.transform.position = new Vector3(0f, 0f, -10f);
        ManagerController.Ins.Topbar.Reset();
    }

    private void Awake()
    {
        Instance = this;
        posplayer = transform.position;
    }

    Vector3 startPosition;

    // Start is called before the first frame update
    void Start()
    {
        startPosition = transform.position;
        _jumpForce = new Vector2(0f, JumpForce);
        _rigid = GetComponent<Rigidbody2D>();
        PlayerAni = GetComponent<SkeletonAnimation>();
        countKill = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Locks horizontal position, so in effect physics can move the body only vertically.
        transform.position = new Vector3(startPosition.x, transform.position.y, transform.position.z);

        // A zero-direction BoxCast acts as an overlap test of the tiny box at GroundCheck against
        // LayerCheck.
        _isGround = Physics2D.BoxCast(GroundCheck.position, _checkSize, 180f, Vector2.zero, 0.1f, LayerCheck);
        posplayer = transform.position;
        // Ground state and posplayer are updated before this return, so enemies still track a dead
        // player.
        if (PlayerDie) return;
        if (_rasengan_bool == true)
        {
            PlayerAni.loop = false;
            PlayerAni.AnimationName = RasenganAni;
        }
        else if (_untill_bool == true)
        {
            PlayerAni.loop = false;
            PlayerAni.AnimationName = UntilAni;
        }
        else if (_danhthuong_bool == true)
        {
            PlayerAni.loop = false;
            PlayerAni.AnimationName = DanhthuongAni;
        }
        else
        {
            // Requiring non-positive vertical speed keeps the run loop from replacing the jump
            // animation while the ground test still passes just after takeoff.
            if (_isGround == true && _rigid.velocity.y <= 0)
            {
                PlayerAni.loop = true;
                BongPlayer.SetActive(true);
                PlayerAni.AnimationName = RunAni;
            }
            else if (_rigid.velocity.y > (0) && _canDoubleJump == true)
            {
                // Rising with _canDoubleJump still true means the first jump, which plays JumpAni
                // once; after the second jump spends the flag, the next branch loops
                // DoubleJumpAni.
                BongPlayer.SetActive(false);
                PlayerAni.loop = false;
                PlayerAni.AnimationName = JumpAni;
            }
            else if (_rigid.velocity.y > 0)
            {
                BongPlayer.SetActive(false);

                PlayerAni.loop = true;

                PlayerAni.AnimationName = DoubleJumpAni;

            }
            else if (_rigid.velocity.y < 0)
            {

                BongPlayer.SetActive(false);

            }
        }
    }

    public void InputMovement()
    {
    }

    public void PlayDanhThuong()
    {
        if (PlayerDie)
        {
            return;
        }

        // Fires only at exactly full. The image is emptied before the _danhthuong_bool check, so a
        // press during a running attack still empties it.
        if (ImgDanhthuong.fillAmount == 1)
        {
            ImgDanhthuong.fillAmount = 0;
            if (_danhthuong_bool == true) return;
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Danhthuong);
            _danhthuong_bool = true;
            ThanhChan.SetActive(true);
            PoolManager.Pools["vukhi"].Spawn(EffectDanhthuong, transform.position + new Vector3(1.5f, 1.5f, 0),
                Quaternion.identity);
            StopCoroutine(boolDanhthuong());
            StartCoroutine(boolDanhthuong());
        }
    }

    /// <summary>
    /// After 0.15 seconds this hides ThanhChan and kills every EnemyMask collider within radius 2
    /// of a point 2.5 right and 1.5 up whose ItemBase Id is not 2. It then clears _danhthuong_bool
    /// so that Update and Jump treat the attack as over.
    /// </summary>
    IEnumerator boolDanhthuong()
    {
        yield return new WaitForSeconds(0.15f);
        ThanhChan.SetActive(false);
        RaycastHit2D[] target = Physics2D.CircleCastAll(transform.position + new Vector3(2.5f, 1.5f, 0), 2f,
            Vector2.zero, 0, EnemyMask);
        if (target.Length > 0)
        {
            foreach (RaycastHit2D item in target)
            {
                // Each collider on EnemyMask must carry ItemBase; objects with Id 2 survive the
                // swing.
                if (item.collider.gameObject.GetComponent<ItemBase>().Id != 2)
                {
                    if (item.collider.gameObject.activeInHierarchy)
                        PoolManager.Pools["enemy"].Despawn(item.transform);
                    Transform efEnemy = PoolManager.Pools["Effect"].Spawn(EffectMauEnemy, item.transform.position,
                        Quaternion.identity);
                    efEnemy.transform.SetParent(Map);
                    // Counting and CheckWin run per enemy, so the win can fire partway through
                    // this loop.
                    QuestKillEnemy();
                    countKill++;
                    txtCountKill.text = countKill.ToString();
                    CheckWin();
                }
            }
        }

        _danhthuong_bool = false;
    }

    /// <summary>
    /// Blocked while dead or while an earlier rasengan still holds _rasengan_bool. The projectile
    /// spawns 1.5 above the player, and Shuriken stays hidden for the 0.4 second window.
    /// </summary>
    public void Rasengan()
    {
        if (PlayerDie) return;
        if (_rasengan_bool == true)
            return;


        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.rasengan);
        PoolManager.Pools["vukhi"].Spawn(RaSenGan, transform.position + new Vector3(0, 1.5f, 0),
            Quaternion.identity);
        _rasengan_bool = true;
        Shuriken.SetActive(false);
        StopCoroutine(boolRasenGan());
        StartCoroutine(boolRasenGan());
    }

    IEnumerator boolRasenGan()
    {
        yield return new WaitForSeconds(0.4f);
        _rasengan_bool = false;
        Shuriken.SetActive(true);
    }

    void HoiChieuRasengan()
    {
        // Adds 0.05 per call, so 20 calls refill an empty image; fillAmount clamps at 1.
        ImgRasengan.fillAmount += 0.05f;
    }

    public void UnTill()
    {
        if (PlayerDie) return;
        _untill_bool = true;
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.untill);
        PoolManager.Pools["vukhi"].Spawn(Untill, new Vector3(transform.position.x, 0, transform.position.z),
            Quaternion.identity);
        // Zeroing vertical speed before the 600 upward force makes the lift the same whether the
        // player is rising or falling.
        _rigid.velocity = new Vector2(_rigid.velocity.x, 0);
        _rigid.AddForce(new Vector2(0f, 600f));
        // Stopping by name cancels an earlier timer, so each call gets a full 0.4 seconds.
        StopCoroutine("boolUnTill");
        StartCoroutine("boolUnTill");
    }

    IEnumerator boolUnTill()
    {
        yield return new WaitForSeconds(0.4f);
        _untill_bool = false;
    }

    void HoiChieuUntill()
    {
        ImgUntill.fillAmount += 0.025f;
    }

    public void Baove()
    {
        if (PlayerDie) return;
        _baove_bool = true;
        EffectBaove.SetActive(true);
        StopCoroutine("boolBaove");
        StartCoroutine("boolBaove");
    }

    IEnumerator boolBaove()
    {
        // Shield length in seconds from the "timebaove" float, default 3.
        float time = PlayerPrefs.GetFloat("timebaove", 3);
        yield return new WaitForSeconds(time);
        _baove_bool = false;
        EffectBaove.SetActive(false);
    }

    void HoiChieuBaove()
    {
        ImgBaove.fillAmount += 0.05f;
    }

    public void Jump()
    {
        if (PlayerDie) return;
        // A ground jump needs no rasengan or basic attack running, and it arms the one extra air
        // jump below.
        if (_isGround == true && _rasengan_bool == false &&
            _danhthuong_bool == false)
        {
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.Jump);
            // Clearing vertical speed first makes each jump the same height whatever the current
            // motion.
            _rigid.velocity = new Vector2(_rigid.velocity.x, 0);
            _rigid.AddForce(_jumpForce);
            _canDoubleJump = true;
        }
        else if (_canDoubleJump == true)
        {
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.doubleJump);
            _rigid.velocity = new Vector2(_rigid.velocity.x, 0);
            if (_rigid.velocity.y < 0)
            {
                _rigid.velocity = new Vector2(_rigid.velocity.x, 0);
            }

            _rigid.AddForce(_jumpForce);
            _canDoubleJump = false;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (PlayerDie) return;
        if (other.tag == "healthy")
        {
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.AnMana_Mau);
            PoolManager.Pools["enemy"].Despawn(other.transform);
            XuLyMau(0.5f);
        }
        else if (other.tag == "coin")
        {
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.anxu);
            Transform efcoin = PoolManager.Pools["Effect"].Spawn(EffectCoin, other.transform.position, Quaternion.identity);

            efcoin.transform.SetParent(Map);
            PoolManager.Pools["enemy"].Despawn(other.transform);
            // The total lives in PlayerPrefs: it is re-read, incremented and written back on each
            // pickup, so it carries over between sessions and _coin is only a working copy.
            _coin = PlayerPrefs.GetInt("coin", 0);
            _coin++;
            PlayerPrefs.SetInt("coin", _coin);
            txtCoin.text = PlayerPrefs.GetInt("coin", 0).ToString();
        }
        else if (other.tag == "mana")
        {
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.AnMana_Mau);
            PoolManager.Pools["enemy"].Despawn(other.transform);
            XuLyMana(0.5f);
        }
        else if (other.tag == "matna")
        {
            // Not despawned, so each new contact with the same object drains another 0.5.
            XuLyMana(-0.5f);
        }
        else if (other.tag == "kunai")
        {
            if (!_baove_bool)
            {
                
                EffectMatmau.SetActive(false);
                EffectMatmau.SetActive(true);
                int r = Random.Range(0, 2);
                switch (r)
                {
                    case 0:
                        ImageMatmau[0].SetActive(false);
                        ImageMatmau[0].SetActive(true);
                        break;
                    case 1:
                        ImageMatmau[1].SetActive(false);
                        ImageMatmau[1].SetActive(true);
                        break;
                }

                PoolManager.Pools["enemy"].Despawn(other.transform);
                XuLyMau(-0.2f);
            }
        }
    }

    /// <summary>
    /// Adds value, negative for damage, clamps the result to 0.._maxMau and reports the ratio. For
    /// example, _mau 0.2 and value -0.25 give -0.05, which clamps to 0 and starts CheckLose. The
    /// whole call is ignored after a win.
    /// </summary>
    public void XuLyMau(float value)
    {
        if (_win_bool) return;
        _mau += value;
        if (_mau <= 0)
        {
            _mau = 0;
            // Several zero hits in one frame each start CheckLose, but its PlayerDie test lets
            // only the first one act.
            StartCoroutine(CheckLose());
        }
        else if (_mau > _maxMau)
            _mau = _maxMau;
        ManagerController.Ins.Topbar.ValueHealth1 = _mau / _maxMau;
        
    }

    /// <summary>
    /// Eases ImgHealthy toward _mau/_maxMau by a tenth of the gap every 0.01 seconds and stops once
    /// within 0.001. From 1 toward 0.75, the first step gives 0.975.
    /// </summary>
    public IEnumerator TutHealthy()
    {
        while (true)
        {
            ImgHealthy.fillAmount = Mathf.Lerp(ImgHealthy.fillAmount, _mau / _maxMau, 0.1f);
            if (Mathf.Abs(ImgHealthy.fillAmount - _mau / _maxMau) <= 0.001f)
            {
                yield break;
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    public void XuLyMana(float value)
    {
        if (_win_bool) return;
        _mana += value;
        if (_mana <= 0)
            _mana = 0;
        else if (_mana > _maxMana)
            _mana = _maxMana;
        ManagerController.Ins.Topbar.ValueMana1 = _mana / _maxMana;
        
    }

    public IEnumerator TutMana()
    {
        while (true)
        {
            Imgmana.fillAmount = Mathf.Lerp(Imgmana.fillAmount, _mana / _maxMana, 0.1f);
            if (Mathf.Abs(Imgmana.fillAmount - _mana / _maxMana) <= 0.001f)
            {
                yield break;
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    public void CheckWin()
    {
        // Runs after every kill. At or above slCountKill it freezes _mau and _mana via _win_bool,
        // hides Easytouch, cancels the manager's TimeGame invoke, stores the level in winlv and
        // starts the manager's btnNext coroutine.
        if (countKill >= slCountKill)
        {
            _win_bool = true;
            if (ChangManaCoroutine != null)
                StopCoroutine(ChangManaCoroutine);
            Mang = 2;
            ManagerController.Ins.Easytouch.SetActive(false);
            ManagerController.Ins.CancelInvoke("TimeGame");
            if (ManagerController.level == 1)
            {
                PlayerPrefs.SetInt("winlv", 1);
            }
            else if (ManagerController.level == 2)
            {
                PlayerPrefs.SetInt("winlv", 2);
            }
            else if (ManagerController.level == 3)
            {
                PlayerPrefs.SetInt("winlv", 3);
            }
            else if (ManagerController.level == 4)
            {
                PlayerPrefs.SetInt("winlv", 4);

            }
            ManagerController.Ins.Chuyencanh.SetActive(true);
            StartCoroutine(ManagerController.Ins.btnNext());
        }
    }

    public IEnumerator CheckLose()
    {
        // The zero wait defers the test by a frame, so healing in that same frame still prevents
        // the loss.
        yield return new WaitForSeconds(0);
        if (_mau <= 0 && !PlayerDie)
        {
            if (Mang <= 1)
            {
                BtnAdsVideo.SetActive(false);
            }
            else
            {
                BtnAdsVideo.SetActive(true);
            }

            Mang--;
            PlayerDie = true;
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.playerDie);
            CancelInvoke();
            QuestPlayerDie();
            PlayerAni.loop = false;
            PlayerAni.AnimationName = DieAni;
            Shuriken.SetActive(false);
            // The one second passes before timeScale drops to 0, so the death animation plays
            // before the lose panel freezes the game.
            yield return new WaitForSeconds(1f);
            ManagerController.Ins.Easytouch.SetActive(false);            
            ManagerController.Ins.PanelLose.SetActive(true);
            Time.timeScale = 0;
            
            coin_lose.text = PlayerPrefs.GetInt("coin", 0).ToString();
            time_lose.text = ManagerController.Ins._time.ToString();
            countkill_lose.text = countKill.ToString();

            ManagerAds.ShowAdmobFull();

            AdMobAndroid.hideBanner(false);
            UpgradeBoss.Instance.ImageSmartBanner.SetActive(true);
        }
    }

    /// <summary>
    /// Full revival that also sets countKill to 0, so progress toward slCountKill restarts;
    /// HoiSinh2 does the same without that reset.
    /// </summary>
    public void HoiSinh()
    {
        Shuriken.SetActive(true);
        PlayerDie = false;
        _mau = _maxMau;
        _mana = _maxMana;
        ManagerController.Ins.Topbar.Reset();
        countKill = 0;
        txtCoin.text = PlayerPrefs.GetInt("coin", 0).ToString();
        txtCountKill.text = countKill.ToString();
        PlayerAni.loop = true;
        PlayerAni.AnimationName = RunAni;
    }

    public void HoiSinh2()
    {
        Shuriken.SetActive(true);
        PlayerDie = false;
        _mau = _maxMau;
        _mana = _maxMana;
        ManagerController.Ins.Topbar.Reset();
        txtCoin.text = PlayerPrefs.GetInt("coin", 0).ToString();
        txtCountKill.text = countKill.ToString();
        PlayerAni.loop = true;
        PlayerAni.AnimationName = RunAni;
    }

    public void QuestKillEnemy()
    {
        // slenemy is a persistent lifetime total, separate from the per-run countKill; slenemy +=
        // 1 passes the incremented value.
        int slenemy = PlayerPrefs.GetInt("slenemy", 0);
        PlayerPrefs.SetInt("slenemy", slenemy += 1);
    }

    public void QuestPlayerDie()
    {
        int playerDie = PlayerPrefs.GetInt("pDie", 0);
        PlayerPrefs.SetInt("pDie", playerDie += 1);
    }
}

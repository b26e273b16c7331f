/*
 * Runs one boss fight. On enable it hides the result panels, clears the win and lose flags, and
 * spawns the background and boss for the stored level from the pools. Its button handlers then
 * pause, resume, return home, restart or advance the level. Boss scripts such as Matatabi reach
 * the _check_win and _check_lose flags through the static Instance set in Awake, so Instance has
 * to be set before they read it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ManagerControllBoss : MonoBehaviour {
    
    /// <summary>
    /// Holds whichever instance ran Awake last; a second instance would replace it.
    /// </summary>
    public static ManagerControllBoss Instance;
    public BossBasic CurrentBoss;

    public Text txtCoinWin;
    public Text txtCoinLose;
    public Text txtCountKillwin;
    public Text txtCountKillLose;

    public TopbarBoss Topbar;

    public GameObject PanelWin;
    public GameObject PanelLose;
    public GameObject PanelPause;

    public GameObject EasyTouch;

    /// <summary>
    /// Both flags are cleared in OnEnable, and while either is true btnPause does nothing.
    /// </summary>
    public bool _check_win = false; // thăng boo win
    public bool _check_lose = false; // thăng boos lose

    public GameObject Boss1;
    public GameObject Boss2;
    public GameObject Boss3;
    public GameObject Boss4;

    public GameObject BgBoss1;
    public GameObject BgBoss2;
    public GameObject BgBoss3;
    public GameObject BgBoss4;
    static bool _isLoaded = false;

    public GameObject EffeceNo;

    public GameObject ManEnless;
    public GameObject ManBoss;

    public GameObject EffectNoPhanthan;

    public Image AvatarBoss;
    public List<Sprite> imgAvatarBoss;

    private void Awake() {
        Instance = this;
    }

    public void OnEnable() {
        PanelWin.SetActive(false);
        PanelLose.SetActive(false);

        _check_lose = false;
        _check_win = false;

        EasyTouch.SetActive(true);

        // The level is read from the PlayerPrefs key lv, defaulting to 1. Values 1 to 4 each spawn
        // a matching background into the backgroud pool and a boss into the enemy pool; any other
        // value spawns neither.
        if(PlayerPrefs.GetInt("lv", 1) == 1) {
            // background 
            PathologicalGames.PoolManager.Pools["backgroud"].Spawn(BgBoss1);
            // boss
            PathologicalGames.PoolManager.Pools["enemy"].Spawn(Boss1);
        }else if(PlayerPrefs.GetInt("lv", 1) == 2) {
            // background
            PathologicalGames.PoolManager.Pools["backgroud"].Spawn(BgBoss2);
            // boss
            PathologicalGames.PoolManager.Pools["enemy"].Spawn(Boss2);
        }else if(PlayerPrefs.GetInt("lv", 1) == 3) {
            // background
            PathologicalGames.PoolManager.Pools["backgroud"].Spawn(BgBoss3);
            // boss
            PathologicalGames.PoolManager.Pools["enemy"].Spawn(Boss3);
        } else if (PlayerPrefs.GetInt("lv", 1) == 4) {
            // background
            PathologicalGames.PoolManager.Pools["backgroud"].Spawn(BgBoss4);
            // boss
            PathologicalGames.PoolManager.Pools["enemy"].Spawn(Boss4);
        }
        
    }

    // Pause
    public void btnPause() {
        if (_check_win == true || _check_lose == true) {
            return;
        }
        // A timeScale of 0 freezes scaled time, which also stalls the boss's InvokeRepeating
        // schedule and WaitForSeconds steps until btnContinue sets it back to 1.
        Time.timeScale = 0;
        PanelPause.SetActive(true);
        // EasyTouch is disabled while paused and re-enabled in btnContinue.
        EasyTouch.SetActive(false);
    }

    public void btnContinue() {
        Time.timeScale = 1;
        PanelPause.SetActive(false);
        EasyTouch.SetActive(true);
    }

    public void btnHome() {
        // timeScale is reset first, so leaving from the pause panel does not leave the game
        // frozen.
        Time.timeScale = 1;
        // Clears every spawned background and enemy before switching from the boss view back to
        // the endless view and the home panels.
        PathologicalGames.PoolManager.Pools["backgroud"].DespawnAll();
        PathologicalGames.PoolManager.Pools["enemy"].DespawnAll();
        ManBoss.SetActive(false);
        ManEnless.SetActive(true);

        PanelPause.SetActive(false);
        PanelWin.SetActive(false);
        PanelLose.SetActive(false);

        ManagerController.Ins.PanelHome.SetActive(true);
        ManagerController.Ins.PanelButton.SetActive(true);

        // Passes false to AdMobAndroid.hideBanner here and true in btnReStart, and toggles the
        // smart banner image to match.
        AdMobAndroid.hideBanner(false);
        UpgradeBoss.Instance.ImageSmartBanner.SetActive(true);
    }

    public void btnReStart() {
        Time.timeScale = 1;
        // Only the background pool is cleared here; the level is then reloaded through
        // ManagerController.Ins.SelectLv with the unchanged lv.
        PathologicalGames.PoolManager.Pools["backgroud"].DespawnAll();
        ManEnless.SetActive(true);
        ManBoss.SetActive(false);

        PanelPause.SetActive(false);
        ManagerController.Ins.SelectLv(PlayerPrefs.GetInt("lv", 1));

        AdMobAndroid.hideBanner(true);
        UpgradeBoss.Instance.ImageSmartBanner.SetActive(false);
    }

    public void btnNext() {
        // gọi qua next boss
        ManBoss.SetActive(false);
        ManEnless.SetActive(true);

        // The stored level is raised by one with no upper limit, e.g. 2 becomes 3, and SelectLv is
        // called with the new value read back from PlayerPrefs.
        int level = PlayerPrefs.GetInt("lv", 1);
        PlayerPrefs.SetInt("lv", (level +1));

        ManagerController.Ins.SelectLv(PlayerPrefs.GetInt("lv", 1));
    }

    private void OnDisnable() {
        PathologicalGames.PoolManager.Pools["poolboss"].Despawn(transform);
    }

}

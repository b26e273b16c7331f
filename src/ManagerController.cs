/*
 * Runs the endless-run mode through the singleton Ins: home menu tabs, starting and restarting
 * runs, pausing, ads, and the hand-over to the boss objects. A run reads a level file of SaveInfor
 * records and sorts them by x. CreateSmall spawns them from pools in chunks of thirty under the
 * Map transform, which Update scrolls left every frame. When the camera nears the EndMap marker,
 * Update asks for the next chunk. After the last chunk the same list is spawned again, shifted
 * right by the static lengOfMap that ItemBase.SetInfor adds to every item.
 */
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ExtensionMethods;

public class ManagerController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts, such as the upgrade shop, reach the controller and its CoinBg
    /// through it. With more than one instance, the last one to run Awake is kept.
    /// </summary>
    public static ManagerController Ins;
    public TopbarEndLess Topbar;
    /// <summary>
    /// Ground tints for levels 1 to 4, used for Id 5 pieces in CreateSmall.
    /// </summary>
    public Color ColorMap1, ColorMap2, ColorMap3, ColorMap4;
    /// <summary>
    /// Prefabs indexed by item Id minus one in CreateSmall, so at least 16 entries are needed; Ids
    /// 5 and 6 use the ground pool, all others the enemy pool.
    /// </summary>
    public List<GameObject> Enemies;
    public GameObject PanelPause, PanelHome, PanelMaplv, PanelQuest, PanelUpgrade, PanelButton, PanelWin, PanelLose;
    public GameObject CoinBg;
    public GameObject Upgrade1, Upgrade2;
    /// <summary>
    /// Units per second the Map moves left in Update; scaled by Time.deltaTime, so scrolling stops
    /// while Time.timeScale is 0.
    /// </summary>
    public float speed;
    /// <summary>
    /// Index 0 is shown while sound plays ("sound" is 0), index 1 while it is muted ("sound" is 1).
    /// </summary>
    public Sprite[] imgSetting;
    /// <summary>
    /// In these three sprite pairs, index 0 marks a closed tab and index 1 an open one.
    /// </summary>
    public Sprite[] imgMaplv;
    public Sprite[] imgQuest;
    public Sprite[] imgUpgrade;
    public Image ImgbtnMaplv;
    public Image ImgbtnQuest;
    public Image ImgbtnUpgrade;
    public Image ImgbtnSetting;
    public List<GameObject> background;
    public GameObject Player, Easytouch;
    /// <summary>
    /// Chunk size: how many map items CreateSmall spawns at once and how far Update advances index.
    /// </summary>
    int MaxObjectInScreen = 30;
    public bool _isPlaying;
    /// <summary>
    /// Open-state flags of the three home tabs; each tab method clears the other two, so at most
    /// one is true.
    /// </summary>
    bool _maplv_bool = false;
    bool _quest_bool = false;
    bool _upgrade_bool = false;
    /// <summary>
    /// Current chapter, set by SelectLv and reused by btnRestart and by the list restart in Update;
    /// being static, it keeps its value across scene loads.
    /// </summary>
    public static int level = 1;
    /// <summary>
    /// Run time in ticks counted by TimeGame, one tick per 2 seconds, shown in txtTime.
    /// </summary>
    public int _time;

    public GameObject ManBoss;
    public GameObject ManEnless;

    /// <summary>
    /// Hidden by btnNext once it switches to the boss objects.
    /// </summary>
    public GameObject Chuyencanh;

    /// <summary>
    /// Moved by CreateSmall onto the last item it spawned; Update loads the next chunk once the
    /// camera's x plus 20 reaches this x.
    /// </summary>
    public Transform EndMap;
    /// <summary>
    /// Set when CreateSmall reaches the end of items; Update then restarts the list instead of
    /// loading another chunk.
    /// </summary>
    public bool isEndMap;

    public Image btnRun;
    public Image btnBoss;

    private void Awake()
    {
        Ins = this;
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            ImgbtnSetting.sprite = imgSetting[1];
        }
        else
        {
            ImgbtnSetting.sprite = imgSetting[0];
        }
        // Touch input stays off until SelectLv, Continue, btnRestart or AdsVideo turns it on, and
        // Update does nothing until LoadLevel sets _isPlaying.
        Easytouch.SetActive(false);
        _isPlaying = false;
    }

    void Start()
    {
        AdMobAndroid.hideBanner(false);
        // Needs a scene object named "Map"; Update and CreateSmall both use this transform.
        Map = GameObject.Find("Map").transform;
        // The global:: prefix is needed because this class has its own method named UpgradeBoss,
        // which would otherwise hide the UpgradeBoss type here.
        global::UpgradeBoss.Instance.ImageSmartBanner.SetActive(true);
    }

    void Update()
    {
        if(!_isPlaying)
        {
            return;
        }

        // items stays null until the first LoadLevel with reset, so no chunk is spawned before a
        // run has loaded.
        if (items != null)
        {
            if (Camera.main.transform.position.x + 20 >= EndMap.position.x)
            {
                // Example with 75 items: index 0 spawns items 0–29, index 30 spawns 30–59, index
                // 60 spawns 60–73, where CreateSmall breaks at Count − 2 and sets isEndMap; the
                // next trigger sets index back to 0.
                index += MaxObjectInScreen;

                if (isEndMap)
                {
                    index = 0;
                    // LoadLevel without reset keeps items and lengOfMap, so the same list is
                    // spawned again, placed to the right by the grown lengOfMap.
                    LoadLevel(level);
                }
                else
                {
                    CreateSmall();
                }
            }
        }

        // Spawned items are children of Map, so this one move scrolls all of them.
        Map.Translate(Vector3.left * Time.deltaTime * speed);
    }


    /// <summary>
    /// Level layout sorted by x; replaced only by LoadLevel with reset.
    /// </summary>
    List<SaveInfor> items;
    /// <summary>
    /// Right shift added by ItemBase.SetInfor to every spawned item. Each pass through the list
    /// adds the x of its final spawned item, so the next pass starts after the previous one.
    /// </summary>
    public static float lengOfMap = 0;
    Coroutine temp;
    /// <summary>
    /// Position in items where the next chunk starts.
    /// </summary>
    int index;

    /// <summary>
    /// With reset, hides the banner, plays endless music when sound is on, loads one of three
    /// layout files at random, and zeroes the map position and offset. Without reset, it only
    /// restarts spawning from index 0 of the current items. Either way it picks the ground colour
    /// and spawns the first chunk.
    /// </summary>
    public void LoadLevel(int level, bool reset = false)
    {
        isEndMap = false;
        _isPlaying = true;
        index = 0;
        if (reset)
        {
            AdMobAndroid.hideBanner(true);
            global::UpgradeBoss.Instance.ImageSmartBanner.SetActive(false);
            if (PlayerPrefs.GetInt("sound") == 0)
            {
                SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.bgEnless;
                SoundManagerController.Instance.BackgroundSound.Play();
            }
            Player.SetActive(true);
            if (items != null)
                items.Clear();

            string strLevel = null;
            int pick = UnityEngine.Random.Range(0, 3);
            // Example: level 2 with pick 1 reads the resource "Level12", which must hold a list of
            // SaveInfor records.
            if (pick == 0) strLevel = "Level"; else if (pick == 1) strLevel = "Level1"; else strLevel = "Level2";

            items = ReadWriteFile.ReadFromResources<List<SaveInfor>>(strLevel + level);
            // Sorting by x puts each chunk to the left of the next and places a chunk's farthest
            // item last, which is where CreateSmall puts EndMap.
            items = items.OrderBy(e => e.ToDo.MyVector3().x).ToList();

            // Position and offset go back to zero, so a new run's items land at their stored
            // positions.
            Map.position = Vector3.zero;
            lengOfMap = 0;
        }

        // The default is set first, so any level other than 2, 3 or 4 keeps ColorMap1, level 5
        // included.
        mapColor = ColorMap1;
        if (level == 1)
        {
            mapColor = ColorMap1;
        }
        if (level == 2)
        {
            mapColor = ColorMap2;
        }
        if (level == 3)
        {
            mapColor = ColorMap3;
        }
        if (level == 4)
        {
            mapColor = ColorMap4;
        }
        CreateSmall();
    }
    Transform Map;
    Color mapColor;
    Transform endBlock;
    Transform itemTransform;

    /// <summary>
    /// Spawns up to MaxObjectInScreen items starting at items[index]. It picks the pool and prefab
    /// by Id, parents each item to Map so it scrolls, and places it through SetInfor. items must be
    /// loaded first.
    /// </summary>
    public void CreateSmall()
    {
        for (int i = index; i < index + MaxObjectInScreen; i++)
        {
            var item = items[i];
            if (item.Id == 1)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[0].transform);
            }
            else if (item.Id == 2)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[1].transform);
            }
            else if (item.Id == 3)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[2].transform);
            }
            else if (item.Id == 4)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[3].transform);
            }
            else if (item.Id == 5)
            {
                endBlock = PoolManager.Pools["ground"].Spawn(Enemies[4].transform);
                // Only Id 5 ground pieces take the level colour; Id 6 pieces keep the prefab's
                // colour.
                endBlock.GetComponent<SpriteRenderer>().color = mapColor;
            }
            else if (item.Id == 6)
            {
                endBlock = PoolManager.Pools["ground"].Spawn(Enemies[5].transform);
            }
            else if (item.Id == 7)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[6].transform);
            }
            else if (item.Id == 8)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[7].transform);
            }
            else if (item.Id == 9)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[8].transform);
            }
            else if (item.Id == 10)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[9].transform);
            }
            else if (item.Id == 11)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[10].transform);
            }
            else if (item.Id == 12)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[11].transform);
            }
            else if (item.Id == 13)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[12].transform);
            }
            else if (item.Id == 14)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[13].transform);
            }
            else if (item.Id == 15)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[14].transform);
            }
            else if (item.Id == 16)
            {
                endBlock = PoolManager.Pools["enemy"].Spawn(Enemies[15].transform);
            }
            // Parenting must come first: SetInfor sets localPosition, which is measured in Map's
            // space, so the item lands at its stored x plus lengOfMap relative to Map.
            endBlock.SetParent(Map);
            endBlock.GetComponent<ItemBase>().SetInfor(item);
            EndMap.position = endBlock.position;
            // Reaching index Count − 2 ends the list: lengOfMap grows by that item's x, isEndMap
            // makes Update restart the list, and the loop stops even if the chunk is not full.
            // Example: an offset of 0 and an item at x 150 give lengOfMap 150.
            if (i >= items.Count - 2)
            {
                lengOfMap = items[i].ToDo.MyVector3().x + lengOfMap;
                isEndMap = true;
                break;
            }
        }
    }

    /// <summary>
    /// Returns every weapon, enemy and ground object to its pool; backgrounds use a separate pool
    /// that callers clear themselves.
    /// </summary>
    public void RemoveAll()
    {
        PoolManager.Pools["vukhi"].DespawnAll();
        PoolManager.Pools["enemy"].DespawnAll();
        PoolManager.Pools["ground"].DespawnAll();
    }
    /// <summary>
    /// Undoes Pause: input back on, pause panel hidden, time scale back to 1, banner hidden.
    /// </summary>
    public void Continue()
    {
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        Easytouch.SetActive(true);
        PanelPause.SetActive(false);
        Time.timeScale = 1;

        AdMobAndroid.hideBanner(true);
        global::UpgradeBoss.Instance.ImageSmartBanner.SetActive(false);
    }
    /// <summary>
    /// Freezes the run by setting Time.timeScale to 0, which also stops the map scroll because it
    /// depends on Time.deltaTime, then shows a full-screen ad and the banner.
    /// </summary>
    public void Pause()
    {
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        if (PlayerController.Instance.PlayerDie || PlayerController.Instance._win_bool) // nếu player hiện tại hp = 0 hoặc win thì pause không còn td
        {
            return;
        }
        Easytouch.SetActive(false);
        PanelPause.SetActive(true);
        Time.timeScale = 0;

        ManagerAds.ShowAdmobFull();

        AdMobAndroid.hideBanner(false);
        global::UpgradeBoss.Instance.ImageSmartBanner.SetActive(true);
    }
    
    public void btnMaplv() // tắt bật bản đồ
    {
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        // The three tab methods follow one pattern: clear the other two tabs' flags and sprites,
        // then toggle their own panel. Opening refreshes the coin text from "coin" before showing
        // it; closing hides the coins.
        _upgrade_bool = false;
        ImgbtnUpgrade.sprite = imgUpgrade[0];
        _quest_bool = false;
        ImgbtnQuest.sprite = imgQuest[0];
        if (_maplv_bool)
        {
            ImgbtnMaplv.sprite = imgMaplv[0];
            PanelHome.SetActive(false);
            // Turning PanelHome off and on again, when it is active, makes its components run
            // OnDisable and OnEnable once more.
            PanelHome.SetActive(true);
            PanelMaplv.SetActive(false);
            CoinBg.SetActive(false);
            _maplv_bool = false;
        }
        else if (!_maplv_bool)
        {
            ImgbtnMaplv.sprite = imgMaplv[1];
            PanelUpgrade.SetActive(false);
            PanelQuest.SetActive(false);
            PanelMaplv.SetActive(true);
            CoinBg.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("coin", 0).ToString();
            CoinBg.SetActive(true);
            _maplv_bool = true;
        }

    }

    public void btnUpgrade() // bật tắt nâng cấp
    {
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        _maplv_bool = false;
        ImgbtnMaplv.sprite = imgMaplv[0];
        _quest_bool = false;
        ImgbtnQuest.sprite = imgQuest[0];
        if (_upgrade_bool)
        {
            ImgbtnUpgrade.sprite = imgUpgrade[0];
            PanelHome.SetActive(false);
            PanelHome.SetActive(true);
            PanelUpgrade.SetActive(false);
            CoinBg.SetActive(false);
            _upgrade_bool = false;
        }
        else if (!_upgrade_bool)
        {
            ImgbtnUpgrade.sprite = imgUpgrade[1];
            PanelUpgrade.SetActive(true);
            CoinBg.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("coin", 0).ToString();
            CoinBg.SetActive(true);
            PanelQuest.SetActive(false);
            PanelMaplv.SetActive(false);
            _upgrade_bool = true;
        }
    }

    public void btnQuest() // bật tắt nhiệm vụ
    {
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        _maplv_bool = false;
        ImgbtnMaplv.sprite = imgMaplv[0];
        _upgrade_bool = false;
        ImgbtnUpgrade.sprite = imgUpgrade[0];
        if (_quest_bool)
        {
            ImgbtnQuest.sprite = imgQuest[0];
            PanelHome.SetActive(false);
            PanelHome.SetActive(true);
            PanelQuest.SetActive(false);
            CoinBg.SetActive(false);
            _quest_bool = false;
        }
        else if (!_quest_bool)
        {
            ImgbtnQuest.sprite = imgQuest[1];
            PanelUpgrade.SetActive(false);
            PanelQuest.SetActive(true);
            CoinBg.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("coin", 0).ToString();
            CoinBg.SetActive(true);
            PanelMaplv.SetActive(false);
            _quest_bool = true;
        }

    }

    public void btnSetting()
    {

        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        // "sound" is 1 while muted, so this branch turns sound back on and stores 0.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            ImgbtnSetting.sprite = imgSetting[0];
            PlayerPrefs.SetInt("sound", 0);
            SoundManagerController.Instance.PlayBackgoundSound();
        }
        else
        {
            ImgbtnSetting.sprite = imgSetting[1];

            PlayerPrefs.SetInt("sound", 1);
            SoundManagerController.Instance.StopBackgoundSound();
        }
    }
    public void SelectLv(int lv) // chọn chương
    {
        if (lv > PlayerPrefs.GetInt("max_lv", 1)) // mở khoá chương
        {
            return;
        }
        Easytouch.SetActive(true);
        // level must be set here: the branches below read it, and btnRestart and Update reuse it
        // later.
        level = lv;
        PlayerPrefs.SetInt("lv", lv);//chọn 
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.chonboss);
        // Old pooled objects are cleared before LoadLevel with reset loads a fresh random layout
        // from index 0.
        RemoveAll();
        LoadLevel(lv, true);
        PanelHome.SetActive(false);
        PanelMaplv.SetActive(false); // tắt panel bản đồ
        CoinBg.SetActive(false); //tắt coin
        _maplv_bool = false;
        ImgbtnMaplv.sprite = imgMaplv[0];
        PanelButton.SetActive(false);
        // Each run's time starts again from 0. Cancelling first stops repeated selections from
        // stacking timers. _time then grows by 1 every 2 seconds.
        _time = 0;
        CancelInvoke("TimeGame");
        InvokeRepeating("TimeGame", 0, 2);
        PlayerController.Instance.HoiSinh();
        // Each chapter sets the player's kill target (30, 40, 55, 70 or 100) and swaps in its
        // background from background[lv − 1]; for lv above 5, neither changes.
        if (level == 1)
        {
            PlayerController.Instance.slCountKill = 30;
            PoolManager.Pools["backgroud"].DespawnAll();
            PoolManager.Pools["backgroud"].Spawn(background[0], transform.position, Quaternion.identity);
        }
        else if (level == 2)
        {
            PlayerController.Instance.slCountKill = 40;
            PoolManager.Pools["backgroud"].DespawnAll();
            PoolManager.Pools["backgroud"].Spawn(background[1], transform.position, Quaternion.identity);
        }
        else if (level == 3)
        {
            PlayerController.Instance.slCountKill = 55;
            PoolManager.Pools["backgroud"].DespawnAll();
            PoolManager.Pools["backgroud"].Spawn(background[2], transform.position, Quaternion.identity);
        }
        else if (level == 4)
        {
            PlayerController.Instance.slCountKill = 70;
            PoolManager.Pools["backgroud"].DespawnAll();
            PoolManager.Pools["backgroud"].Spawn(background[3], transform.position, Quaternion.identity);
        }
        else if (level == 5)
        {
            PlayerController.Instance.slCountKill = 100;
            PoolManager.Pools["backgroud"].DespawnAll();
            PoolManager.Pools["backgroud"].Spawn(background[4], transform.position, Quaternion.identity);
        }
        // For chapter 1 the label reads "/30".
        PlayerController.Instance.txtSlCountKill.text = string.Format("/" + PlayerController.Instance.slCountKill);
    }

    /// <summary>
    /// Leaves the run for the menu: stops Update's work, clears all pools including backgrounds,
    /// hides the in-game panels, restores the time scale after a pause, sets Mang back to 2 and
    /// shows the banner.
    /// </summary>
    public void btnHome()
    {
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        _isPlaying = false;

        PlayerController.Instance._win_bool = false;
        RemoveAll();
        PoolManager.Pools["backgroud"].DespawnAll();
        PanelHome.SetActive(true);
        PanelButton.SetActive(true);
        PanelPause.SetActive(false);
        PanelLose.SetActive(false);
        PanelWin.SetActive(false);
        Easytouch.SetActive(false);
        Time.timeScale = 1;
        PlayerController.Instance.Mang = 2;
        AdMobAndroid.hideBanner(false);
        global::UpgradeBoss.Instance.ImageSmartBanner.SetActive(true);
    }
    /// <summary>
    /// The revive runs only when AdMobAndroid reports its interstitial ready. txtTime is rewritten
    /// from the kept _time, so the count continues where it stopped. The banner is hidden whether
    /// or not the revive ran.
    /// </summary>
    public void AdsVideo()
    {
        if (AdMobAndroid.isInterstitalReady())
        {
            ManagerAds.ShowAdmobVideo();
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
            PlayerController.Instance._win_bool = false;
            PlayerController.Instance.txtTime.text = _time.ToString();
            PlayerController.Instance.HoiSinh2();
            PanelPause.SetActive(false);
            PanelLose.SetActive(false);
            PanelWin.SetActive(false);
            Easytouch.SetActive(true);
            Time.timeScale = 1;
        }
        AdMobAndroid.hideBanner(true);
        global::UpgradeBoss.Instance.ImageSmartBanner.SetActive(false);
    }
    /// <summary>
    /// Restarts the current chapter with a fresh random layout. _time is set to 0, and any
    /// repeating TimeGame call already running keeps counting from there.
    /// </summary>
    public void btnRestart()
    {
        PlayerController.Instance.Mang = 2;
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        PlayerController.Instance._win_bool = false;
        RemoveAll();
        LoadLevel(level, true);
        _time = 0;
        PlayerController.Instance.txtTime.text = _time.ToString();
        PlayerController.Instance.HoiSinh();
        PanelPause.SetActive(false);
        PanelLose.SetActive(false);
        PanelWin.SetActive(false);
        Easytouch.SetActive(true);
        Time.timeScale = 1;
        AdMobAndroid.hideBanner(true);
        global::UpgradeBoss.Instance.ImageSmartBanner.SetActive(false);
    }

    /// <summary>
    /// Shop tab switch: the chosen tab button gets full alpha, the other gets half alpha, and only
    /// the chosen upgrade panel stays active.
    /// </summary>
    public void UpgradeEnless()
    {
        btnRun.color = new Color(1, 1, 1, 1);
        btnBoss.color = new Color(1, 1, 1, 0.5f);
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        Upgrade1.SetActive(true);
        Upgrade2.SetActive(false);
    }
    public void UpgradeBoss()
    {
        btnRun.color = new Color(1, 1, 1, 0.5f);
        btnBoss.color = new Color(1, 1, 1, 1);
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        Upgrade1.SetActive(false);
        Upgrade2.SetActive(true);
    }
    /// <summary>
    /// Called every 2 seconds by the InvokeRepeating started in SelectLv.
    /// </summary>
    public void TimeGame()
    {
        _time = _time + 1;
        PlayerController.Instance.txtTime.text = _time.ToString();
    }
    /// <summary>
    /// A coroutine, so it runs only through StartCoroutine. WaitForSeconds counts scaled time, so
    /// the 3-second wait does not end while Time.timeScale is 0. It then plays boss music when
    /// sound is on, stops the endless run, clears all pools, and swaps the endless objects for the
    /// boss objects.
    /// </summary>
    public IEnumerator btnNext()
    {
        yield return new WaitForSeconds(3);
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.bgBoss;
            SoundManagerController.Instance.BackgroundSound.Play();
        }
        _isPlaying = false;
        Chuyencanh.SetActive(false);
        PlayerController.Instance._win_bool = false;
        PoolManager.Pools["backgroud"].DespawnAll();
        RemoveAll();
        ManEnless.SetActive(false);
        ManBoss.SetActive(true);

    }
    public void btnRate()
    {
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        // Opens the game's store page through Application.OpenURL.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.runnergame");
    }
    public void ShareFace()
    {
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.click);
        FacebookController.Instance.ShareLink();
    }
}

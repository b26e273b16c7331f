/*
 * Upgrade shop panel that keeps all its state in PlayerPrefs. OnEnable reads each stored price,
 * level and bonus into the labels, and enables a buy button only when "coin" covers its price.
 * Each buy method checks the balance, doubles the stored price, adds one level, and subtracts the
 * old price from "coin". It then refreshes the coin label held by ManagerController.Ins, changes
 * one stored stat, and calls OnEnable to redraw. Health and mana share AddInfor, which builds all
 * its keys from one base key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeEnless : MonoBehaviour
{
    /// <summary>
    /// Show the total bonus stored under the "_txt" keys, which AddInfor raises by 20 per purchase.
    /// </summary>
    public Text UpgradeMau, UpgradeMana;

    public Text txtAddMau, txtAddMana, txtTimebaove, txtGiam_hc_baove, txtGiam_hc_phitieu, txtGiam_hc_untill;
    public Button btnAddMau, btnAddMana, btnTimebaove, btnGiam_hc_baove, btnGiam_hc_phitieu, btnGiam_hc_untill;
    public Text levelAddMau, levelAddMana, levelTimebaove, levelGiam_hc_baove, levelGiam_hc_phitieu, levelGiam_hc_untill;
    /// <summary>
    /// Base keys for AddInfor: the key itself holds the price, and the "_level", "_max" and "_txt"
    /// suffixes hold the level, the multiplier and the shown bonus.
    /// </summary>
    public const string manakey = "upgrade_mana";
    public const string maukey = "upgrade_mau";
    public const string maxkey = "_max";

    /// <summary>
    /// Float stats changed by the timed purchase methods; their prices and levels live under
    /// separate keys ending in "_tang" and "_level".
    /// </summary>
    public const string timebaovekey = "timebaove";

    public const string timehcbaovekey = "timehcbaove";

    public const string timehcshurikenkey = "timehcshuriken";

    public const string timehcuntillkey = "timehcuntill";
    void OnEnable()
    {
        UpgradeMau.text = "(  +  " + PlayerPrefs.GetInt("upgrade_mau_txt", 0) + "  )";
        UpgradeMana.text = "(  +  " + PlayerPrefs.GetInt("upgrade_mana_txt", 0) + "  )";

        // Before the first purchase the displayed prices fall back to the first price charged.
        txtAddMau.text = PlayerPrefs.GetInt(maukey, 300).ToString();
        txtAddMana.text = PlayerPrefs.GetInt(manakey, 300).ToString();
        txtTimebaove.text = PlayerPrefs.GetInt("timebaove_tang", 200).ToString();
        txtGiam_hc_baove.text = PlayerPrefs.GetInt("timehcbaove_tang", 200).ToString();
        txtGiam_hc_phitieu.text = PlayerPrefs.GetInt("timehcshuriken_tang", 250).ToString();
        txtGiam_hc_untill.text = PlayerPrefs.GetInt("timehcuntill_tang", 350).ToString();

        // btn
        if (PlayerPrefs.GetInt("coin") < PlayerPrefs.GetInt(maukey, 300))
        {
            btnAddMau.interactable = false;
        }
        else
        {
            btnAddMau.interactable = true;
        }
        if (PlayerPrefs.GetInt("coin") < PlayerPrefs.GetInt(manakey, 300))
        {
            btnAddMana.interactable = false;
        }
        else
        {
            btnAddMana.interactable = true;
        }
        if (PlayerPrefs.GetInt("coin") < PlayerPrefs.GetInt("timebaove_tang", 200))
        {
            btnTimebaove.interactable = false;
        }
        else
        {
            btnTimebaove.interactable = true;
        }
        if (PlayerPrefs.GetInt("coin") < PlayerPrefs.GetInt("timehcbaove_tang", 200))
        {
            btnGiam_hc_baove.interactable = false;
        }
        else
        {
            btnGiam_hc_baove.interactable = true;
        }
        if (PlayerPrefs.GetInt("coin") < PlayerPrefs.GetInt("timehcshuriken_tang", 250))
        {
            btnGiam_hc_phitieu.interactable = false;
        }
        else
        {
            btnGiam_hc_phitieu.interactable = true;
        }
        if (PlayerPrefs.GetInt("coin") < PlayerPrefs.GetInt("timehcuntill_tang", 350))
        {
            btnGiam_hc_untill.interactable = false;
        }
        else
        {
            btnGiam_hc_untill.interactable = true;
        }

        // level
        levelAddMana.text = "lv. " + PlayerPrefs.GetInt("upgrade_mana_level", 0);
        levelAddMau.text = "lv. " + PlayerPrefs.GetInt("upgrade_mau_level", 0);
        levelTimebaove.text = "lv. " + PlayerPrefs.GetInt("timebaove_level", 0);
        levelGiam_hc_baove.text = "lv. " + PlayerPrefs.GetInt("timehcbaove_level", 0);
        levelGiam_hc_phitieu.text = "lv. " + PlayerPrefs.GetInt("timehcshuriken_level", 0);
        levelGiam_hc_untill.text = "lv. " + PlayerPrefs.GetInt("timehcuntill_level", 0);
    }
    public void AddHealthy()
    {
        AddInfor(maukey);

    }
    public void AddMana()
    {
        AddInfor(manakey);
    }
    /// <summary>
    /// Raises the "timebaove" float by 1 from a default of 3 (3 → 4 → 5); the price starts at 200
    /// and doubles on each purchase.
    /// </summary>
    public void TangTimeBaove()
    {
        int price = PlayerPrefs.GetInt("timebaove_tang", 200);
        if (PlayerPrefs.GetInt("coin") < price)
        {
            return;
        }
        // The doubled price is stored before the coins are taken, but the deduction uses the local
        // price, so the player pays the old price: 200 now, 400 next time.
        PlayerPrefs.SetInt("timebaove_tang", price * 2);
        int level = PlayerPrefs.GetInt("timebaove_level", 0);
        // level += 1 evaluates to the new value, so a stored 0 becomes 1.
        PlayerPrefs.SetInt("timebaove_level", level += 1);


        int coinOld = PlayerPrefs.GetInt("coin");
        PlayerPrefs.SetInt("coin", coinOld - price);
        ManagerController.Ins.CoinBg.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("coin", 0).ToString();

        float timeKey = PlayerPrefs.GetFloat(timebaovekey, 3);
        PlayerPrefs.SetFloat(timebaovekey, timeKey + 1);

        // Calling OnEnable directly redraws the new price and level and checks every button again
        // against the lower balance.
        OnEnable();
    }
    /// <summary>
    /// Lowers the "timehcuntill" float by 1 per purchase, starting from 8 (8 → 7 → 6). The price
    /// starts at 350 and doubles.
    /// </summary>
    public void GiamHoiChieuUntil()
    {
        int price = PlayerPrefs.GetInt("timehcuntill_tang", 350);
        if (PlayerPrefs.GetInt("coin") < price)
        {
            return;
        }
        PlayerPrefs.SetInt("timehcuntill_tang", price * 2);
        int level = PlayerPrefs.GetInt("timehcuntill_level", 0);
        PlayerPrefs.SetInt("timehcuntill_level", level += 1);


        int coinOld = PlayerPrefs.GetInt("coin");
        PlayerPrefs.SetInt("coin", coinOld - price);
        ManagerController.Ins.CoinBg.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("coin", 0).ToString();

        float timeKey = PlayerPrefs.GetFloat(timehcuntillkey, 8);
        PlayerPrefs.SetFloat(timehcuntillkey, timeKey - 1);

        OnEnable();
    }
    /// <summary>
    /// Works the same way for "timehcshuriken": the value starts at 6 and drops by 1, and the price
    /// starts at 250.
    /// </summary>
    public void GiamHoiChieuPhitieu()
    {
        int price = PlayerPrefs.GetInt("timehcshuriken_tang", 250);
        if (PlayerPrefs.GetInt("coin") < price)
        {
            return;
        }
        PlayerPrefs.SetInt("timehcshuriken_tang", price * 2);
        int level = PlayerPrefs.GetInt("timehcshuriken_level", 0);
        PlayerPrefs.SetInt("timehcshuriken_level", level += 1);


        int coinOld = PlayerPrefs.GetInt("coin");
        PlayerPrefs.SetInt("coin", coinOld - price);
        ManagerController.Ins.CoinBg.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("coin", 0).ToString();

        float timeKey = PlayerPrefs.GetFloat(timehcshurikenkey, 6);
        PlayerPrefs.SetFloat(timehcshurikenkey, timeKey - 1);

        OnEnable();
    }
    /// <summary>
    /// Same flow for the "timehcbaove" float: it starts at 8 and drops by 1 per purchase, and the
    /// price starts at 200.
    /// </summary>
    public void GiamHoiChieuBaove()
    {
        int price = PlayerPrefs.GetInt("timehcbaove_tang", 200);
        if (PlayerPrefs.GetInt("coin") < price)
        {
            return;
        }
        PlayerPrefs.SetInt("timehcbaove_tang", price * 2);
        int level = PlayerPrefs.GetInt("timehcbaove_level", 0);
        PlayerPrefs.SetInt("timehcbaove_level", level += 1);


        int coinOld = PlayerPrefs.GetInt("coin");
        PlayerPrefs.SetInt("coin", coinOld - price);
        ManagerController.Ins.CoinBg.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("coin", 0).ToString();

        float timeKey = PlayerPrefs.GetFloat(timehcbaovekey, 8);
        PlayerPrefs.SetFloat(timehcbaovekey, timeKey - 1);

        OnEnable();
    }
    /// <summary>
    /// Generic purchase for health and mana; the price starts at 300 and doubles. Example for
    /// "upgrade_mau" from scratch: pay 300, price becomes 600, level 1, multiplier 1.2, shown bonus
    /// 20. The next purchase pays 600, the price becomes 1200, the multiplier 1.4 and the bonus 40.
    /// </summary>
    public void AddInfor(string key)
    {
        int price = PlayerPrefs.GetInt(key, 300);
        if (PlayerPrefs.GetInt("coin") < price)
        {
            return;
        }
        PlayerPrefs.SetInt(key, price * 2);
        int level = PlayerPrefs.GetInt(key + "_level", 0);
        PlayerPrefs.SetInt(key + "_level", level += 1);


        int coinOld = PlayerPrefs.GetInt("coin");
        PlayerPrefs.SetInt("coin", coinOld - price);
        ManagerController.Ins.CoinBg.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("coin", 0).ToString();

        // The "_max" value starts at 1 and grows by 0.2 per purchase, so after n purchases it is 1
        // + 0.2n.
        float timeKey = PlayerPrefs.GetFloat(key + maxkey, 1);
        PlayerPrefs.SetFloat(key + maxkey, timeKey + 0.2f);

        int translate = PlayerPrefs.GetInt(key + "_txt", 0);
        PlayerPrefs.SetInt(key + "_txt", translate + 20);

        OnEnable();
    }
}

/*
 * Shows one of five tiered quests on a panel and pays coin rewards, keeping all progress in
 * PlayerPrefs. OnEnable reads a progress counter and a tier key for the quest picked by idNhiemVu,
 * fills the description and reward texts in children 2 and 3, and shows child 0 only when the
 * counter has reached the current tier's threshold. btnNhanThuong checks the same condition again.
 * It then advances the tier key, saves the next tier's texts through EndQuest, adds the coins and
 * calls OnEnable to redraw. Tier keys run from 0 to 4, one step per claim.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class QuestContain : MonoBehaviour
{
    /// <summary>
    /// Picks the quest line: 0 uses winlv, 1 killboss, 2 slenemy, 3 coin and 4 pDie as its progress
    /// counter, each with its own tier key and its own nv{id}_1 and nv{id}_2 text keys. Any other
    /// value leaves OnEnable updating only the coin display and makes btnNhanThuong do nothing.
    /// </summary>
    public int idNhiemVu;
	/// <summary>
	/// Runs when the panel is enabled and again after every claim, rebuilding each shown value from
	/// PlayerPrefs so the panel stays in step after a claim changes the coin total or a tier.
	/// </summary>
	void OnEnable ()
    {
        // The shared coin display is refreshed first, so coins paid by btnNhanThuong appear in the
        // same call.
        ManagerController.Ins.CoinBg.transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("coin").ToString();
        switch (idNhiemVu)
        {
            case 0 :
                // Once EndQuest has stored the next tier's wording, the saved text wins over the
                // default; before any claim the keys are missing and the defaults show.
                transform.GetChild(2).GetComponent<Text>().text = PlayerPrefs.GetString("nv0_1","Pass  the  desert  run");
                transform.GetChild(3).GetComponent<Text>().text = PlayerPrefs.GetString("nv0_2","Reward:  100  coins");
                // Child 0 is hidden first and shown only if a check below matches; since the tier
                // key holds a single value, at most one check can match. Example: winlv 2 with
                // quest_quest_winlv 1 passes only the second check.
                transform.GetChild(0).gameObject.SetActive(false);
                // Tier n (0 to 3) needs winlv of at least n + 1; tier 4 matches no check, so child
                // 0 stays hidden once every tier is claimed.
                if (PlayerPrefs.GetInt("winlv") >= 1 && PlayerPrefs.GetInt("quest_quest_winlv") == 0)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("winlv") >= 2 && PlayerPrefs.GetInt("quest_quest_winlv") == 1)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("winlv") >= 3 && PlayerPrefs.GetInt("quest_quest_winlv") == 2)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("winlv") >= 4 && PlayerPrefs.GetInt("quest_quest_winlv") == 3)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                break;
            case 1 :
                transform.GetChild(2).GetComponent<Text>().text = PlayerPrefs.GetString("nv1_1", "Kill  Shukaku");
                transform.GetChild(3).GetComponent<Text>().text = PlayerPrefs.GetString("nv1_2", "Reward:  400  coins");
                transform.GetChild(0).gameObject.SetActive(false);
                // Thresholds for killboss are 1, 2, 3 and 4, one per tier, in the same shape as
                // the winlv checks.
                if (PlayerPrefs.GetInt("killboss") >=1 && PlayerPrefs.GetInt("quest_killboss") == 0)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("killboss") >= 2 && PlayerPrefs.GetInt("quest_killboss") == 1)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("killboss") >= 3 && PlayerPrefs.GetInt("quest_killboss") == 2)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("killboss") >= 4 && PlayerPrefs.GetInt("quest_killboss") == 3)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                break;
            case 2 :
                // The live count fills the {0} of the default or of EndQuest's saved text.
                transform.GetChild(2).GetComponent<Text>().text = string.Format(PlayerPrefs.GetString("nv2_1", "Kill  {0} /100  enemy"), PlayerPrefs.GetInt("slenemy"));
                transform.GetChild(3).GetComponent<Text>().text = PlayerPrefs.GetString("nv2_2", "Reward:  100  coins");
                transform.GetChild(0).gameObject.SetActive(false);
                // Kill thresholds grow per tier: 100, 500, 1000 and 2000.
                if (PlayerPrefs.GetInt("slenemy") >= 100 && PlayerPrefs.GetInt("quest_kill") == 0)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("slenemy") >= 500 && PlayerPrefs.GetInt("quest_kill") == 1)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("slenemy") >= 1000 && PlayerPrefs.GetInt("quest_kill") == 2)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("slenemy") >= 2000 && PlayerPrefs.GetInt("quest_kill") == 3)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                break;
            case 3 : 
                transform.GetChild(2).GetComponent<Text>().text = PlayerPrefs.GetString("nv3_1", "Collect  500  coins");
                transform.GetChild(3).GetComponent<Text>().text = PlayerPrefs.GetString("nv3_2", "Reward:  250  coins");
                transform.GetChild(0).gameObject.SetActive(false);
                // This reads the spendable coin total itself, so spending coins before a claim can
                // hide child 0 again on the next enable. Thresholds are 500, 1000, 2000 and 5000.
                if (PlayerPrefs.GetInt("coin") >= 500 && PlayerPrefs.GetInt("quest_coin") == 0)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("coin") >= 1000 && PlayerPrefs.GetInt("quest_coin") == 1)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("coin") >= 2000 && PlayerPrefs.GetInt("quest_coin") == 2)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("coin") >= 5000 && PlayerPrefs.GetInt("quest_coin") == 3)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                break;
            case 4:
                // Example with the default text: pDie 7 shows "Be  defeated  7/20  times".
                transform.GetChild(2).GetComponent<Text>().text = string.Format(PlayerPrefs.GetString("nv4_1", "Be  defeated  {0}/20  times"), PlayerPrefs.GetInt("pDie"));
                transform.GetChild(3).GetComponent<Text>().text = PlayerPrefs.GetString("nv4_2", "Reward:  100  coins");
                transform.GetChild(0).gameObject.SetActive(false);
                // Defeat thresholds are 20, 50, 100 and 500.
                if (PlayerPrefs.GetInt("pDie") >= 20 && PlayerPrefs.GetInt("quest_pDie") == 0)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("pDie") >= 50 && PlayerPrefs.GetInt("quest_pDie") == 1)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("pDie") >= 100 && PlayerPrefs.GetInt("quest_pDie") == 2)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetInt("pDie") >= 500 && PlayerPrefs.GetInt("quest_pDie") == 3)
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                break;
            default: break;
        }
        
	}
    /// <summary>
    /// Claims the reward for this quest line's current tier if its counter has reached the
    /// threshold, and does nothing otherwise. The nested else chain tries the tiers in order and
    /// stops at the first match, so one call pays at most one tier even when the counter would
    /// allow several. Each branch keeps one order: raise the tier key, save the next tier's texts,
    /// add the coins, then call OnEnable to redraw.
    /// </summary>
    public void btnNhanThuong()
    {
        switch (idNhiemVu)
        {
            case 0:
                // Repeats the OnEnable condition, so paying depends on the stored values and not
                // on whether child 0 happens to be visible.
                if (PlayerPrefs.GetInt("winlv") >= 1 && PlayerPrefs.GetInt("quest_quest_winlv") == 0)
                {
                    // Raising the tier key before the OnEnable call is what hides child 0, unless
                    // the counter already meets the next threshold. Example: winlv 3 at tier 0
                    // pays 100 here, then OnEnable finds winlv >= 2 with tier 1 and shows child 0
                    // again for the next claim.
                    PlayerPrefs.SetInt("quest_quest_winlv",1);
                    EndQuest("Pass  the  dungeon  run", "Reward:  200  coins");
                    // The amount matches the tier's reward text: tier 0 shows 100 and pays 100,
                    // and the text saved just above names the 200 paid at tier 1.
                    int monney = PlayerPrefs.GetInt("coin");
                    PlayerPrefs.SetInt("coin", monney + 100);
                    OnEnable();
                } else
                {
                    if (PlayerPrefs.GetInt("winlv") >= 2 && PlayerPrefs.GetInt("quest_quest_winlv") == 1)
                    {
                        PlayerPrefs.SetInt("quest_quest_winlv",2);
                        EndQuest("Pass  the  oceon  run", "Reward:  400  coins");
                        int monney = PlayerPrefs.GetInt("coin");
                        PlayerPrefs.SetInt("coin", monney + 200);
                        OnEnable();
                    } else
                    {
                        if (PlayerPrefs.GetInt("winlv") >= 3 && PlayerPrefs.GetInt("quest_quest_winlv") == 2)
                        {
                            PlayerPrefs.SetInt("quest_quest_winlv",3);
                            EndQuest("Pass  the  mountain  run", "Reward:  800  coins");
                            int monney = PlayerPrefs.GetInt("coin");
                            PlayerPrefs.SetInt("coin",monney + 400);
                            OnEnable();
                        } else
                        {
                            // Final tier: the key becomes 4, which no check here or in OnEnable
                            // matches, and EndQuest is not called, so the tier 3 texts stay on
                            // screen.
                            if (PlayerPrefs.GetInt("winlv") >= 4 && PlayerPrefs.GetInt("quest_quest_winlv") == 3)
                            {
                                PlayerPrefs.SetInt("quest_quest_winlv",4);
                                int monney = PlayerPrefs.GetInt("coin");
                                PlayerPrefs.SetInt("coin", monney + 800);
                                OnEnable();
                            }
                        }
                    }
                }
                break;
            case 1:
                // Pays 400, 800, 1200 and 1600 for tiers 0 to 3, matching the reward text each
                // tier shows.
                if (PlayerPrefs.GetInt("killboss") >= 1 && PlayerPrefs.GetInt("quest_killboss") == 0)
                {
                    PlayerPrefs.SetInt("quest_killboss", 1);
                    EndQuest("Kill  Matatabi", "Reward:  800  coins");
                    int monney = PlayerPrefs.GetInt("coin");
                    PlayerPrefs.SetInt("coin", monney + 400);
                    OnEnable();
                }
                else
                {
                    if (PlayerPrefs.GetInt("killboss") >= 2 && PlayerPrefs.GetInt("quest_killboss") == 1)
                    {
                        PlayerPrefs.SetInt("quest_killboss",2);
                        EndQuest("Kill  Ishobu", "Reward:  1200  coins");
                        int monney = PlayerPrefs.GetInt("coin");
                        PlayerPrefs.SetInt("coin", monney + 800);
                        OnEnable();
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("killboss") >= 3 && PlayerPrefs.GetInt("quest_killboss") == 2)
                        {
                            PlayerPrefs.SetInt("quest_killboss",3);
                            EndQuest("Kill  Songoku", "Reward:  1600  coins");
                            int monney = PlayerPrefs.GetInt("coin");
                            PlayerPrefs.SetInt("coin",monney + 1200);
                            OnEnable();
                        }
                        else
                        {
                            // As with winlv, the last claim leaves the texts unchanged, and no
                            // later claim can match once the key is 4.
                            if (PlayerPrefs.GetInt("killboss") >= 4 && PlayerPrefs.GetInt("quest_killboss") == 3)
                            {
                                PlayerPrefs.SetInt("quest_killboss",4);
                                int monney = PlayerPrefs.GetInt("coin");
                                PlayerPrefs.SetInt("coin", monney + 1600);
                                OnEnable();
                            }
                        }
                    }
                }
                break;
            case 2:
                // Kill rewards run 100, 250, 500 and 1000 across tiers 0 to 3.
                if (PlayerPrefs.GetInt("slenemy") >= 100 && PlayerPrefs.GetInt("quest_kill") == 0)
                {
                    PlayerPrefs.SetInt("quest_kill",1);
                    // The text for the next tier keeps {0} for the count, which OnEnable fills in.
                    // For example, 130 kills show "Kill  130 / 500  enemy".
                    EndQuest("Kill  {0} / 500  enemy" , "Reward:  250  coins");
                    int monney = PlayerPrefs.GetInt("coin");
                    PlayerPrefs.SetInt("coin", monney + 100);
                    OnEnable();
                }
                else
                {
                    if (PlayerPrefs.GetInt("slenemy") >= 500 && PlayerPrefs.GetInt("quest_kill") == 1)
                    {
                        PlayerPrefs.SetInt("quest_kill",2);
                        EndQuest("Kill  {0} /1000  enemy", "Reward:  500  coins");
                        int monney = PlayerPrefs.GetInt("coin");
                        PlayerPrefs.SetInt("coin", monney + 250);
                        OnEnable();
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("slenemy") >= 1000 && PlayerPrefs.GetInt("quest_kill") == 2)
                        {
                            PlayerPrefs.SetInt("quest_kill",3);
                            EndQuest("Kill  {0} /2000  enemy", "Reward:  1000  coins");
                            int monney = PlayerPrefs.GetInt("coin");
                            PlayerPrefs.SetInt("coin",monney + 500);
                            OnEnable();
                        }
                        else
                        {
                            // After this claim the tier key is 4, which no check here or in
                            // OnEnable matches, so this line pays no further reward.
                            if (PlayerPrefs.GetInt("slenemy") >= 2000 && PlayerPrefs.GetInt("quest_kill") == 3)
                            {
                                PlayerPrefs.SetInt("quest_kill",4);
                                EndQuest("Kill  {0} /5000  enemy", "Reward:  2000  coins");
                                int monney = PlayerPrefs.GetInt("coin");
                                PlayerPrefs.SetInt("coin",monney + 1000);
                                OnEnable();
                            }
                        }
                    }
                }
                break;
            case 3:
                // The reward goes into the same coin total the check reads. Example: with 900
                // coins at tier 0, the claim sets tier 1 and pays 250, giving 1150, so the
                // OnEnable call right after already finds coin >= 1000 and shows child 0 again.
                if (PlayerPrefs.GetInt("coin") >= 500 && PlayerPrefs.GetInt("quest_coin") == 0)
                {
                    PlayerPrefs.SetInt("quest_coin",1);
                        EndQuest("Collect  1000  coins!", "Reward:  500  coins");
                        int monney = PlayerPrefs.GetInt("coin");
                        PlayerPrefs.SetInt("coin",monney + 250);
                        OnEnable();
                }
                else { 
                    if (PlayerPrefs.GetInt("coin") >= 1000 && PlayerPrefs.GetInt("quest_coin") == 1)
                    {
                        PlayerPrefs.SetInt("quest_coin",2);
                        EndQuest("Collect  2000  coins!", "Reward:  1000  coins");
                        int monney = PlayerPrefs.GetInt("coin");
                        PlayerPrefs.SetInt("coin",monney + 500);
                        OnEnable();
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("coin") >= 2000 && PlayerPrefs.GetInt("quest_coin") == 2)
                        {
                            PlayerPrefs.SetInt("quest_coin",3);
                            EndQuest("Collect  5000  coins!", "Reward:  2000  coins");
                            int monney = PlayerPrefs.GetInt("coin");
                            PlayerPrefs.SetInt("coin",monney + 1000);
                            OnEnable();
                        }
                        else { 
                            // Raises the tier and pays, with no text change.
                            if (PlayerPrefs.GetInt("coin") >= 5000 && PlayerPrefs.GetInt("quest_coin") == 3)
                            {
                                PlayerPrefs.SetInt("quest_coin",4);
                                int monney = PlayerPrefs.GetInt("coin");
                                PlayerPrefs.SetInt("coin",monney + 2000);
                                OnEnable();
                            }
                        }
                    }
                }
                break;
            case 4:
                // Defeat rewards run 100, 250, 500 and 1000 across tiers 0 to 3.
                if (PlayerPrefs.GetInt("pDie") >= 20 && PlayerPrefs.GetInt("quest_pDie") == 0)
                {
                        PlayerPrefs.SetInt("quest_pDie",1);
                        EndQuest("Be  defeated  {0}/50  times", "Reward:  250  coins");
                        int monney = PlayerPrefs.GetInt("coin");
                        PlayerPrefs.SetInt("coin",monney + 100);
                        OnEnable();
                }
                else
                {
                    if (PlayerPrefs.GetInt("pDie") >= 50 && PlayerPrefs.GetInt("quest_pDie") == 1)
                    {
                        PlayerPrefs.SetInt("quest_pDie",2);
                        EndQuest("Be  defeated  {0}/100  times", "Reward:  500  coins");
                        int monney = PlayerPrefs.GetInt("coin");
                        PlayerPrefs.SetInt("coin",monney + 250);
                        OnEnable();
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("pDie") >= 100 && PlayerPrefs.GetInt("quest_pDie") == 2)
                        {
                            PlayerPrefs.SetInt("quest_pDie",3);
                            EndQuest("Be  defeated  {0}/500  times", "Reward:  1000  coins");
                            int monney = PlayerPrefs.GetInt("coin");
                            PlayerPrefs.SetInt("coin",monney + 500);
                            OnEnable();
                        }
                        else
                        {
                            // This final claim also saves texts, but with the key then at 4 no
                            // later claim matches for this line.
                            if (PlayerPrefs.GetInt("pDie") >= 500 && PlayerPrefs.GetInt("quest_pDie") == 3)
                            {
                                PlayerPrefs.SetInt("quest_pDie",4);
                                EndQuest("Be  defeated  {0}/1000  times", "Reward:  2000  coins");
                                int monney = PlayerPrefs.GetInt("coin");
                                PlayerPrefs.SetInt("coin", monney + 1000);
                                OnEnable();
                            }
                        }
                    }
                }
                break;
            default: break;
        }
    }
    /// <summary>
    /// Shows the next tier's texts with a grow-in effect and stores them under the quest's text
    /// keys, so later OnEnable calls read them instead of the defaults. Texts may hold {0}; they
    /// are stored as given, and child 2 keeps the raw placeholder until the OnEnable call that
    /// follows every EndQuest call formats it with the live count.
    /// </summary>
    void EndQuest(string text1, string text2)
    {
        // Scale starts at zero and DOTween grows it back to full size over one second, so the
        // panel pops in with the new quest.
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 1);
        transform.GetChild(2).GetComponent<Text>().text = text1;
        transform.GetChild(3).GetComponent<Text>().text = text2;
        // Only ids 0 to 4 have text keys; any other id changes the shown texts without saving
        // them.
        if (idNhiemVu == 0)
        {
            PlayerPrefs.SetString("nv0_1",text1);
            PlayerPrefs.SetString("nv0_2", text2);
        }
        else
        {
            if (idNhiemVu == 1) {
                PlayerPrefs.SetString("nv1_1", text1);
                PlayerPrefs.SetString("nv1_2", text2);
            }else
            {
                if (idNhiemVu == 2) {
                    PlayerPrefs.SetString("nv2_1", text1);
                    PlayerPrefs.SetString("nv2_2", text2);
                }
                else
                {
                    if (idNhiemVu == 3){
                        PlayerPrefs.SetString("nv3_1", text1);
                        PlayerPrefs.SetString("nv3_2", text2);
                    }
                    else
                    {
                        if (idNhiemVu == 4) {
                            PlayerPrefs.SetString("nv4_1", text1);
                            PlayerPrefs.SetString("nv4_2", text2);
                        }
                    }
                }
            }
        }
            
        
    }
}

/*
 * Extends the cooldown button to three mana-costing skills, selected by Skill being 1, 2 or 3.
 * OnEnable loads each skill's cooldown from PlayerPrefs, with a default. While idle, Update shows
 * the fill as empty or full depending on whether the top bar's current mana covers that skill's
 * cost. OnDown spends the mana, starts the inherited refill and triggers the skill on
 * PlayerController. For any other Skill value the base Delay is kept, the idle Update leaves the
 * fill alone and a press does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAttackEnlessSkill : ButtonAttackEnless
{
    public int Skill;

    /// <summary>
    /// This runs on each enable, so a changed PlayerPrefs cooldown takes effect the next time the
    /// button is shown. The defaults are 8, 6 and 8 seconds.
    /// </summary>
    public void OnEnable()
    {
        if (Skill == 1)
            Delay = PlayerPrefs.GetFloat("timehcbaove", 8);
        else if (Skill == 2)
            Delay = PlayerPrefs.GetFloat("timehcshuriken", 6);
        else if (Skill == 3)
            Delay = PlayerPrefs.GetFloat("timehcuntill", 8);
    }
    public override void Update()
    {
        // When no cooldown is running, the fill acts as an affordability indicator: 0 when the
        // cost exceeds current mana, 1 otherwise.
        if (!Changing)
        {
            if (Skill == 1)
            {
                if (PlayerController.Instance.manaBaove > ManagerController.Ins.Topbar.ValueMana1)
                    Img.fillAmount = 0;
                else
                    Img.fillAmount = 1;
            }
            else if (Skill == 2)
            {
                if (PlayerController.Instance.manaRasengan > ManagerController.Ins.Topbar.ValueMana1)
                    Img.fillAmount = 0;
                else
                    Img.fillAmount = 1;
            }
            else if (Skill == 3)
            {
                if (PlayerController.Instance.manaUntill > ManagerController.Ins.Topbar.ValueMana1)
                    Img.fillAmount = 0;
                else
                    Img.fillAmount = 1;
            }
            return;
        }
        // During a cooldown the base refill runs, and it clears Changing once the fill reaches 1.
        base.Update();
    }
    /// <summary>
    /// The base Start registers this virtual method as the press listener, so this override
    /// replaces the basic attack entirely.
    /// </summary>
    public override void OnDown()
    {
        switch (Skill)
        {
            case 1:
                {
                    // The test uses <=, so mana exactly equal to the cost is enough. For example,
                    // a cost of 20 with 20 mana passes, and XuLyMana is given -20.
                    if (PlayerController.Instance.manaBaove <= ManagerController.Ins.Topbar.ValueMana1)
                    {
                        PlayerController.Instance.XuLyMana(-PlayerController.Instance.manaBaove);
                        Img.fillAmount = 0f;
                        Img.raycastTarget = false;
                        Changing = true;
                        PlayerController.Instance.Baove();
                    }
                }
                break;
            case 2:
                {
                    if (PlayerController.Instance.manaRasengan <= ManagerController.Ins.Topbar.ValueMana1)
                    {
                        PlayerController.Instance.XuLyMana(-PlayerController.Instance.manaRasengan);
                        Img.fillAmount = 0f;
                        Img.raycastTarget = false;
                        Changing = true;
                        PlayerController.Instance.Rasengan();
                    }
                }
                break;
            case 3:
                {
                    if (PlayerController.Instance.manaUntill <= ManagerController.Ins.Topbar.ValueMana1)
                    {
                        PlayerController.Instance.XuLyMana(-PlayerController.Instance.manaUntill);
                        Img.fillAmount = 0f;
                        Img.raycastTarget = false;
                        Changing = true;
                        PlayerController.Instance.UnTill();
                    }
                }
                break;
        }
    }
}

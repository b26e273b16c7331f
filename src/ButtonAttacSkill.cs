/*
 * Skill button built on ButtonAttack: while idle it shows full only when ValueMana1 covers
 * manaBoss, and a press in that state subtracts manaBoss, empties the image, blocks raycasts and
 * picks the boss skill by Skill, after which the inherited Update refills it as a cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAttacSkill :ButtonAttack 
{

    public int Skill;
    


    public override void Update()
    {
        // The idle state skips the base behaviour entirely, so the mana check repaints the fill
        // every frame.
        if (!Changing)
        {
            if (MainBossPlayer.Ins.manaBoss > ManagerControllBoss.Instance.Topbar.ValueMana1)
            {
                Img.fillAmount = 0;
            }
            else
            {
                Img.fillAmount = 1;
            }
           
            return;
        }
        base.Update(); 
        
    }

    public override void OnDown()
    {
        if (MainBossPlayer.Ins.manaBoss <= ManagerControllBoss.Instance.Topbar.ValueMana1)
        {
            MainBossPlayer.Ins.XuLyMana(-MainBossPlayer.Ins.manaBoss);
            Img.fillAmount = 0;
            Img.raycastTarget = false;
            Changing = true;
            // Values outside 0 to 5 still spend mana and start the cooldown but trigger no skill.
            switch (Skill)
            {
                case 0:
                    MainBossPlayer.Ins.Bao_ve();
                    break;
                case 1: 
                    MainBossPlayer.Ins.Phi_Tieu();
                    break;
                case 2:
                    MainBossPlayer.Ins.Dam_dat();
                    break;
                case 3:
                    MainBossPlayer.Ins.Phan_Than();
                    break;
                case 4:
                    MainBossPlayer.Ins.SkillLuot();
                    break;

                case 5:
                    MainBossPlayer.Ins.SkillRasengan();
                    break;
            }
        } 
        
    }

}

using UnityEngine;
using Spine.Unity;
using Spine;
using PathologicalGames;
/// <summary>
/// Pooled Spine clone that plays "stand" for 0.8 seconds, facing the boss. It then plays "skill
/// luot" once and eases toward the boss position every frame, turning to keep facing it.
/// </summary>
public class PhanThan : MonoBehaviour
{
    SkeletonAnimation skeleton;
    public float speed = 3;
    private bool check;
    void OnEnable()
    {
        skeleton = this.GetComponent<SkeletonAnimation>();
        skeleton.loop = true;
        skeleton.AnimationName = "stand";
        check = false;
        if (transform.position.x < BossBasic.Instance.posBoss.x)
        {
            skeleton.Skeleton.flipX = false;
        }
        else
        {
            skeleton.Skeleton.flipX = true;
        }
        CancelInvoke();
        // CancelInvoke keeps a timer left over from an earlier use of the pooled object from
        // firing early.
        Invoke("CheckDanh", 0.8f);
    }
    void CheckDanh()
    {
        check = true;
        skeleton.loop = false;
        skeleton.AnimationName = "skill luot";
    }
    void Update()
    {
        // Update does nothing until CheckDanh sets check, so the clone stays still during the
        // standing phase.
        if (!check)
        {
            return;
        }

        if (transform.position.x < BossBasic.Instance.posBoss.x)
        {
            skeleton.Skeleton.flipX = false;
        }
        else
        {
            skeleton.Skeleton.flipX = true;
        }
        // Each frame the clone covers deltaTime*speed of the remaining distance to the boss.
        transform.position = Vector3.Lerp(transform.position, BossBasic.Instance.posBoss,Time.deltaTime*speed) ;
    }
    void OnDisable()
    {
        CancelInvoke();
    }
}

/*
 * Runs a cooldown on an attack button. A press fires the player's basic attack, empties the fill
 * and blocks raycasts, then Update refills the fill over Delay seconds and re-enables input once
 * full.
 */
using UnityEngine.UI;

public class ButtonAttackEnless : UnityEngine.MonoBehaviour
{
    public Image Img;

    public bool Changing;
    private float _count;
    public float Delay = 1;

    public void Start()
    {
        GetComponent<ETCButton>().onDown.AddListener(OnDown);
        Img = GetComponent<Image>();
    }

    public virtual void Update()
    {
        if (!Changing) return;
        _count += UnityEngine.Time.deltaTime;
        // The fill is the elapsed fraction of Delay; with Delay 2 and 0.5 s elapsed it is 0.25.
        Img.fillAmount = _count/Delay;
        if (Img.fillAmount >= 1f)
        {
            Img.fillAmount = 1f;
            Changing = false;
            Img.raycastTarget = true;
            _count = 0;
        }
    }

    public virtual void OnDown()
    {
        PlayerController.Instance.PlayDanhThuong();
        Img.fillAmount = 0f;
        Img.raycastTarget = false;
        Changing = true;
    }
}

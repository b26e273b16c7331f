/*
 * Handles a clickable skill slot on an upgrade screen driven by the UpgradeBoss singleton, plus a
 * timed shield object. In choose mode a click only records Index as the selection. Otherwise, a
 * slot whose Open entry is 1 moves the buy marker onto itself and enables the buy button. Any
 * other state hides that marker and passes the click to OnOptionClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSkill : MonoBehaviour {
    public bool CanChoose;
    public int Index, Skill;
    public Image Img;
    public bool IsChoosed;
    public GameObject Player;
    public GameObject Baove;

    public ButtonSkill()
    {
    }
    /// <summary>
    /// This is an editor context-menu action that caches the Image on the same object for Img.
    /// </summary>
    [ContextMenu("Cap Nhat")]
    public void CapNhat()
    {
        Img = GetComponent<Image>();
    }
    // Use this for initialization
    void Start () {
       
        GetComponent<Button>().onClick.AddListener(OnClick);
	}

    public void Bao_ve()
    {
        Baove.SetActive(true);
        // The coroutine is stopped by name before it is started again. Repeated calls therefore
        // restart the 3-second timer, keeping the shield up for 3 seconds after the last call.
        StopCoroutine("BaoveEnd");
        StartCoroutine("BaoveEnd");
    
    }
    System.Collections.IEnumerator BaoveEnd()
    {
        yield return new WaitForSeconds(3f);
        Baove.SetActive(false);
    }
    void OnClick()
    {
        if (CanChoose)
        {
            UpgradeBoss.Instance.ChooseIndex = Index;
            UpgradeBoss.Instance.SetChooseImage();
        }
        else
        {
            // Outside choose mode, a slot already marked as chosen ignores clicks.
            if (IsChoosed)
            {
                return;
            }
            if(UpgradeBoss.Instance.Open[Index] == 1)
            {
                UpgradeBoss.Instance.ImageBuy.gameObject.SetActive(true);
                UpgradeBoss.Instance.ImageBuy.anchoredPosition = GetComponent<RectTransform>().anchoredPosition;
                UpgradeBoss.Instance.BuyButton.interactable =true;
                UpgradeBoss.Instance.SkillBuy = this;
                return;
            }
            if (UpgradeBoss.Instance.ImageBuy.gameObject.activeInHierarchy)
            {
                UpgradeBoss.Instance.ImageBuy.gameObject.SetActive(false);
                UpgradeBoss.Instance.BuyButton.interactable = false;
            }
            UpgradeBoss.Instance.OnOptionClick(this);
        }
    }
   
}

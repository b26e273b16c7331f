/*
 * Base cooldown button: ETCButton's onDown triggers the boss's basic attack, then the image
 * empties, ignores raycasts and refills over Delay seconds in Update before accepting input again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAttack : MonoBehaviour 
{
    public float Delay = 1;
    public Image Img;
    public bool Changing = false;
    private float _count;

	// Use this for initialization
    public void Start()
    {
        GetComponent<ETCButton>().onDown.AddListener(OnDown);
        Img = GetComponent<Image>();
        
    }
	
	// Update is called once per frame
    public virtual void Update()
    {       
        if(!Changing) return;
        _count = _count + Time.deltaTime;
        // Fill is elapsed time over Delay, so a Delay of 2 takes two seconds to reach full.
        Img.fillAmount = _count/Delay;
        if(Img.fillAmount>=1)
        {
            Img.fillAmount = 1;
            Changing = false;
            Img.raycastTarget = true;
            _count = 0;

        }
    }

    public virtual void OnDown()
    {
        MainBossPlayer.Ins.btnDanh();
        Img.fillAmount = 0;
        Img.raycastTarget = false;
        Changing = true; 
    }
}

/*
 * Each frame, eases three bar images toward their target values, with Health2 moving three times
 * as fast, and slowly refills ValueMana1; Reset snaps bars and targets to full.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopbarBoss : MonoBehaviour {
	public Image Health1;
	public Image Mana1;
	public Image Health2;
	public float FollowSpeed;
	public float ValueHealth1;
	public float ValueMana1;
	public float ValueHealth2;
	// Update is called once per frame
	void Update () {
		Health1.fillAmount= Mathf.Lerp (Health1.fillAmount,ValueHealth1,FollowSpeed* Time.deltaTime);
		Mana1.fillAmount= Mathf.Lerp (Mana1.fillAmount,ValueMana1,FollowSpeed* Time.deltaTime);
		Health2.fillAmount= Mathf.Lerp (Health2.fillAmount,ValueHealth2,FollowSpeed*3* Time.deltaTime);
		if (ValueMana1 < 1) {
			// The refill is per frame: at 60 frames a second, going from 0 to 1 takes about 17
			// seconds.
			ValueMana1 += 0.001f;
		}
	}

	public void Reset(){
		Health1.fillAmount=1f;
		Mana1.fillAmount	=1;
		Health2.fillAmount=1;

		ValueHealth1 	=1;
		ValueMana1 			=1;
		ValueHealth2 		=1;
	}
}

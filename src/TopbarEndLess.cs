/*
 * Each frame, the health and mana images close FollowSpeed times deltaTime of their gap to the
 * targets, and ValueMana1 refills by 0.001 per frame; Reset snaps both to full.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopbarEndLess : MonoBehaviour {
	public Image Health1;
	public Image Mana1;

	public float ValueHealth1;
	public float ValueMana1;

	public float FollowSpeed = 3;
	// Update is called once per frame
	void Update () {
		Health1.fillAmount= Mathf.Lerp (Health1.fillAmount,ValueHealth1,FollowSpeed* Time.deltaTime);
		Mana1.fillAmount= Mathf.Lerp (Mana1.fillAmount,ValueMana1,FollowSpeed* Time.deltaTime);
		if (ValueMana1 < 1) {
			ValueMana1 += 0.001f;
		}
	}

	public void Reset(){
		Health1.fillAmount=1f;
		Mana1.fillAmount	=1;

		ValueHealth1 	=1;
		ValueMana1 			=1;
	}
}

/*
 * Runs a skill loadout screen where options picked from six Options fill the LstChoosed slots. The
 * picks and each option's state are saved to PlayerPrefs as comma-separated lists. OnEnable
 * restores the picks, then UpdateOptions rebuilds Open and the option visuals. OnOptionClick puts
 * the clicked option into the slot at ChooseIndex, while OnBuyClick spends coins and sets the
 * bought option to state 2 through SaveOpen. The banner is hidden when the request to checkUrl
 * fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UpgradeBoss : MonoBehaviour {



	public static UpgradeBoss Instance;

	public List<ButtonSkill> LstChoosed;
	public List<ButtonSkill> Options;

	public List<Sprite> Sprites;
	public List<int> Open;
	public List<int> Chooses;

	public int ChooseIndex =0;
	public RectTransform ImageChoosed;
	public RectTransform ImageBuy;

	public Color ChoosedColor = new Color (1, 1, 1, 0.5f);
	public Sprite LockSkillSprite;
	public Button BuyButton;
	public ButtonSkill SkillBuy;
	public int giaSkill = 200;
	public GameObject ImageSmartBanner;
	public string checkUrl = "http://google.com";
	// Use this for initialization
	void Awake(){
		Instance = this;
	}
	void OnEnable () {
		ImageBuy.gameObject.SetActive(false);
		BuyButton.interactable = false;
		BuyButton.onClick.RemoveListener (OnBuyClick);
		BuyButton.onClick.AddListener (OnBuyClick);

		for (int i = 0; i < Options.Count; i++) {
			// Keeps each option's own sprite before any is swapped for LockSkillSprite, so that
			// later code can restore it by index.
			Sprites.Add (Options [i].Img.sprite);
		}

	

		string chooses = PlayerPrefs.GetString ("chooses");

		if (chooses == string.Empty) {
			Chooses = new List<int> (){ 0, 1, 2 };
			SaveChooses ();
		} else {
			// Slot i reads entry i of a string such as "0,1,2", so the list needs at least
			// LstChoosed.Count entries.
			Chooses = chooses.Split(',').Select(i => Convert.ToInt32(i)).ToList();
		}
		var count = LstChoosed.Count;
		for (int i = 0; i < count; i++) {
			LstChoosed [i].Index = i;
			LstChoosed [i].Skill = Chooses[i];
			// The slot shows the sprite of its option, and that option is dimmed to ChoosedColor
			// to mark it as in use.
			LstChoosed [i].Img.sprite = this.Options [LstChoosed [i].Skill].Img.sprite;
			this.Options [LstChoosed [i].Skill].IsChoosed = true;
			this.Options [LstChoosed [i].Skill].Img.color = ChoosedColor;

		}
		UpdateOptions ();
		SetChooseImage ();
		StartCoroutine (checkInternetConnection ((bool isConnected) =>	{

			if(!isConnected){
				ImageSmartBanner.SetActive(false);
			}

		}));


	}

	private IEnumerator checkInternetConnection (Action<bool> action){
		WWW www = new WWW (checkUrl);
		yield return www;
		if (www.error != null) {
			action (false);
		} else {
			action (true);
		}
	}
	private void SaveChooses(){
		PlayerPrefs.SetString("chooses", string.Join(",", Chooses.Select(s => s.ToString()).ToArray()));
	}
	// Update is called once per frame
	void Update () {
	
	}

	public void SaveOpen(int index,int value = 1){
		// State 2 is final: once an option is bought, later calls cannot change it.
		if (Open [index] != 2) {
			Open [index] = value;
			PlayerPrefs.SetString("listopen", string.Join(",", Open.Select(s => s.ToString()).ToArray()));
			UpdateOptions ();
		}
	}

	private void UpdateOptions(){
		// Open is re-read from PlayerPrefs, so SaveOpen has to write listopen before it calls this
		// method.
		string open = PlayerPrefs.GetString ("listopen");
	
		if(open == string.Empty){
			Open = new List<int>() { 2,2,2,0,0,0 };
			open = string.Join(",", Open.Select(s => s.ToString()).ToArray());
			PlayerPrefs.SetString ("listopen",open);
		}else{
			Open = open.Split(',').Select(s => Convert.ToInt32(s)).ToList();
		}

		// Options at or above maxSkill (default 3) show their own sprite only in state 2. With the
		// defaults, options 3 to 5 show the lock sprite.
		var maxLevel  = PlayerPrefs.GetInt("maxSkill", 3);
		int count = 6;
		for (int i = 0; i < count; i++) {
			Options[i].Index = i;
			Options[i].Skill = i;
			if (i >= maxLevel) {
				
				if (Open [i] == 2) {
					this.Options [i].Img.sprite = Sprites [i];
				} else {
					this.Options [i].Img.sprite = LockSkillSprite;
				}

			}
			// State 1 is buyable: the button is enabled and two child overlays are shown. State 2
			// leaves the button unchanged, and state 0 disables it.
			if (Open [i] == 1) {
				this.Options [i].Img.sprite = LockSkillSprite;
				this.Options [i].Img.color = Color.white;
				this.Options [i].GetComponent<Button>().interactable = true;
				this.Options [i].transform.GetChild(0).gameObject.SetActive(true);
				this.Options [i].transform.GetChild(1).gameObject.SetActive(true);
			} else {
				if (Open [i] == 2) {
					continue;
				}
				this.Options [i].GetComponent<Button>().interactable = false;
			}
		}
	}

	public void OnOptionClick(ButtonSkill b){
		// A negative Skill marks an empty slot, so there is no previous option to un-dim.
		if (LstChoosed [ChooseIndex].Skill >= 0) {
			Options [LstChoosed [ChooseIndex].Skill].Img.color = Color.white;
			Options [LstChoosed [ChooseIndex].Skill].IsChoosed = false;
		}
		LstChoosed[ChooseIndex].Img.sprite = b.Img.sprite;
		LstChoosed [ChooseIndex].Skill = b.Skill;
		// Each pick is saved at once, in the same slot order that OnEnable reads back.
		Chooses [ChooseIndex] = LstChoosed [ChooseIndex].Skill;
		SaveChooses ();
		b.IsChoosed = true;
		b.Img.color = ChoosedColor;
	}

	public void SetChooseImage(){
		ImageChoosed.anchoredPosition = LstChoosed [ChooseIndex].GetComponent<RectTransform>().anchoredPosition;
	}

	void OnBuyClick(){
		int money = PlayerPrefs.GetInt ("coin", 0);
		// Coins must reach the price: with giaSkill 200, 200 coins buys and 199 does not.
		if (money >= giaSkill) {
			PlayerPrefs.SetInt ("coin", money - giaSkill);
			BuyButton.interactable = false;
			ImageBuy.gameObject.SetActive (false);
			SaveOpen (SkillBuy.Index, 2);
			// The bought option gets its own sprite back, and the buy overlays are hidden.
			SkillBuy.Img.sprite = Instance.Sprites [SkillBuy.Index];
			SkillBuy.transform.GetChild (0).gameObject.SetActive (false);
			SkillBuy.transform.GetChild (1).gameObject.SetActive (false);

		}
	}
}

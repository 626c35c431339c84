/*
 * Shows the ranked-mode panel for the player's rating. Start picks one of six tiers from
 * settings.myRating using the thresholds 1600, 1700, 1800, 2000 and 2200. It highlights that
 * tier's row, sets the tier's cup and contour sprites, and reports the rating to the platform
 * leaderboard, ignoring the callback result. The tier index 0 to 5 is the shared key into
 * backgroundCup, allRewards and allSlider and into the reward tables. CheckRankUp compares the
 * rating with the tier saved in settings.myCup to open the promotion popup, then saves the current
 * tier. DefineSlider caps the ranked win count at 10 and passes it to DefineRewards, which grants
 * each milestone reward once per value of the "day_reward" pref.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using CodeStage.AntiCheat.ObscuredTypes;



public class PanelRankedScript : MonoBehaviour 
{

	public enum cup
	{
		wood,
		rock,
		bronze,
		silver,
		gold,
		diamond,
	}

	/// <summary>
	/// Two colors used for row highlighting: index 0 for rows that are not selected, index 1 for
	/// the selected tier row.
	/// </summary>
	public Color[] colorButton;
	/// <summary>
	/// One row background per tier, ordered 0 (wood) to 5 (diamond) like the rating thresholds in
	/// Start.
	/// </summary>
	public Image[] backgroundCup;

	/// <summary>
	/// One reward group per tier, in the same 0 to 5 order; SelectCup leaves only the current
	/// tier's group active.
	/// </summary>
	public GameObject[] allRewards;

	public Text ratingUI;
	public GameObject promotedGo;
	public Image cup_image;

	public Image myCup;
	public Image myContour;

	/// <summary>
	/// One slider per tier, in the same order; only the current tier's slider is set, to the capped
	/// win count.
	/// </summary>
	public Slider[] allSlider;
	public Text UIWins;


	/// <summary>
	/// Shared popup for a granted reward; RewardsPlayer fills UIImageReward and UINbrReward before
	/// activating it, and CloseRewards hides it.
	/// </summary>
	public GameObject rewardsGo;
	public Text UINbrReward;
	public Image UIImageReward;

	public GameObject[] allRewardsUI;

	private GameSettingsScript settings;
	
	void Awake()
	{
		// Looked up by object name, so a GameObject called "GameSettings" carrying
		// GameSettingsScript must exist when this panel wakes; Start and every reward method read
		// and write through this reference.
		settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
	}



	// Use this for initialization
	void Start () 
	{

		ratingUI.text = settings.myRating+string.Empty;


		// The ranges are half-open, so 1699 is rock, 1700 is bronze, and 2200 or more is diamond.
		// posCup records the index of the branch taken and is later passed to DefineSlider.
		int posCup = 0;
		if(settings.myRating < 1600)
		{
			SelectCup("wood");
			myCup.sprite = Resources.Load<Sprite>("cup_wood");
			myContour.sprite = Resources.Load<Sprite>("contour_wood");
			posCup = 0;
		}
		else if(settings.myRating < 1700)
		{
			SelectCup("rock");
			myCup.sprite = Resources.Load<Sprite>("cup_rock");
			myContour.sprite = Resources.Load<Sprite>("contour_rock");
			posCup = 1;
		}
		else if(settings.myRating < 1800)
		{
			SelectCup("bronze");
			myCup.sprite = Resources.Load<Sprite>("cup_bronze");
			myContour.sprite = Resources.Load<Sprite>("contour_bronze");
			posCup = 2;
		}
		else if(settings.myRating < 2000)
		{
			SelectCup("silver");
			myCup.sprite = Resources.Load<Sprite>("cup_silver");
			myContour.sprite = Resources.Load<Sprite>("contour_silver");
			posCup = 3;
		}
		else if(settings.myRating < 2200)
		{
			SelectCup("gold");
			myCup.sprite = Resources.Load<Sprite>("cup_gold");
			myContour.sprite = Resources.Load<Sprite>("contour_gold");
			posCup = 4;
		}
		else 
		{
			SelectCup("diamond");
			myCup.sprite = Resources.Load<Sprite>("cup_diamond");
			myContour.sprite = Resources.Load<Sprite>("contour_diamond");
			posCup = 5;
		}

		//check gagner rank
		CheckRankUp();

		//slider
		DefineSlider(posCup);


		//send report
		Social.ReportScore(settings.myRating, "YOUR_LEADERBOARD_ID", success =>{});
	}



	/// <summary>
	/// Opens the native leaderboard UI when the pref "acceptConnectGPS" is 0, which is also its
	/// value when it was never set. Otherwise it authenticates the local user, and only on success
	/// resets the pref to 0 so that the next call opens the leaderboard; a failure leaves the pref
	/// as it was.
	/// </summary>
	public void ShowLeaderBoard()
	{
		
		//To see the leaderboard
		if(PlayerPrefs.GetInt("acceptConnectGPS",0) == 0) 
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			Social.localUser.Authenticate (success => 
			{
				if (success) 
				{
					PlayerPrefs.SetInt("acceptConnectGPS",0);
				}
				else
				{

				}
			});
		}


	}

	/// <summary>
	/// Must run before the reset below: the check compares the rating with the tier saved on the
	/// previous visit, and after the reset the two always match. Only the first matching branch
	/// fires, so a jump over several tiers shows a single step: rating 1850 with saved "wood" shows
	/// the rock promotion. A saved "diamond" never opens a popup.
	/// </summary>
	void CheckRankUp()
	{

		if(settings.myRating >= 1600 && settings.myCup == "wood")
		{
			showRankUp("rock");
		}
		else if(settings.myRating >= 1700 && settings.myCup == "rock")
		{
			showRankUp("bronze");
		}
		else if(settings.myRating >= 1800 && settings.myCup == "bronze")
		{
			showRankUp("silver");
		}
		else if(settings.myRating >= 2000 && settings.myCup == "silver")
		{
			showRankUp("gold");
		}
		else if(settings.myRating >= 2200 && settings.myCup == "gold")
		{
			showRankUp("diamond");
		}

		//reset rank
		if(settings.myRating < 1600){
			// The saved tier is rewritten on every visit, downward as well as upward, using the
			// same thresholds as Start. A player who drops below 1600 is saved as "wood" and can
			// therefore be shown the rock promotion again.
			settings.myCup = "wood";
		}else if(settings.myRating < 1700){
			settings.myCup = "rock";
		}else if(settings.myRating < 1800){
			settings.myCup = "bronze";
		}else if (settings.myRating < 2000){
			settings.myCup = "silver";
		}else if (settings.myRating < 2200){
			settings.myCup = "gold";
		}else{
			settings.myCup = "diamond";
		}

	}

	/// <summary>
	/// Sets the promotion cup sprite for the named tier and opens promotedGo. A name not listed
	/// here leaves the previous sprite in place but still opens the panel.
	/// </summary>
	void showRankUp(string newRank)
	{
		//update image
		if(newRank == "rock"){
			cup_image.sprite = Resources.Load<Sprite>("cup_rock");
		}
		if(newRank == "bronze"){
			cup_image.sprite = Resources.Load<Sprite>("cup_bronze");
		}
		if(newRank == "silver"){
			cup_image.sprite = Resources.Load<Sprite>("cup_silver");
		}
		if(newRank == "gold"){
			cup_image.sprite = Resources.Load<Sprite>("cup_gold");
		}
		if(newRank == "diamond"){
			cup_image.sprite = Resources.Load<Sprite>("cup_diamond");
		}

		//open panel
		promotedGo.SetActive(true);
	}

	/// <summary>
	/// Hides the promotion popup opened by showRankUp.
	/// </summary>
	public void HideRankUp()
	{
		promotedGo.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}


	/// <summary>
	/// Clears every row through unSelectAll first, so at most one tier row is highlighted and one
	/// reward group is visible; an unknown name leaves all rows cleared.
	/// </summary>
	public void SelectCup(string name)
	{
		unSelectAll();

		//select lisgne
		if(name == "wood")
		{
			allRewards[0].SetActive(true);
			backgroundCup[0].color = colorButton[1];
		}
		else if(name == "rock")
		{
			allRewards[1].SetActive(true);
			backgroundCup[1].color = colorButton[1];
		}
		else if(name == "bronze")
		{
			allRewards[2].SetActive(true);
			backgroundCup[2].color = colorButton[1];
		}
		else if(name == "silver")
		{
			allRewards[3].SetActive(true);
			backgroundCup[3].color = colorButton[1];
		}
		else if(name == "gold")
		{
			allRewards[4].SetActive(true);
			backgroundCup[4].color = colorButton[1];
		}
		else if(name == "diamond")
		{
			allRewards[5].SetActive(true);
			backgroundCup[5].color = colorButton[1];
		}


	}


	/// <summary>
	/// The win count that is shown and set on the slider is capped at 10, the last milestone, so 14
	/// wins displays 10. posRank must be 0 to 5 to index allSlider.
	/// </summary>
	void DefineSlider(int posRank)
	{

		int nbrWins = settings.myRankedWin;
		if(nbrWins > 10){
			nbrWins = 10;
		}

		UIWins.text = string.Empty + nbrWins;
		allSlider[posRank].value = nbrWins;


		//check reward adding
		DefineRewards(posRank,nbrWins);
	}


	/// <summary>
	/// Each milestone pref stores the day_reward value at which it was last granted, and reads -1
	/// if it was never set. A reward is granted when the stored value differs, and the current
	/// value is then recorded, so it is not granted again until day_reward changes. The 2-win check
	/// uses &gt;=, while 3, 5 and 10 need exact counts; with 10 wins both the 2-win and 10-win
	/// milestones can fire in one call.
	/// </summary>
	void DefineRewards(int posRank, int win)
	{

		int day_reward = PlayerPrefs.GetInt("day_reward",0);

		if(win >= 2)
		{
			if(ObscuredPrefs.GetInt("ranked_2",-1) != day_reward){
				ObscuredPrefs.SetInt("ranked_2",day_reward);
				// Passes the literal 2 rather than win, since win may be larger here and
				// RewardsPlayer matches exact milestone values.
				RewardsPlayer(posRank,2);
			}
		}
		if(win == 3)
		{
			if(ObscuredPrefs.GetInt("ranked_3",-1) != day_reward){
				ObscuredPrefs.SetInt("ranked_3",day_reward);
				RewardsPlayer(posRank,win);
			}
		}
		if(win == 5)
		{
			if(ObscuredPrefs.GetInt("ranked_5",-1) != day_reward){
				ObscuredPrefs.SetInt("ranked_5",day_reward);
				RewardsPlayer(posRank,win);
			}
		}
		if(win == 10)
		{
			if(ObscuredPrefs.GetInt("ranked_10",-1) != day_reward){
				ObscuredPrefs.SetInt("ranked_10",day_reward);
				RewardsPlayer(posRank,win);
			}
		}
	}
	/// <summary>
	/// Adds the reward for a tier and milestone to settings and shows it in the shared popup.
	/// Amounts grow with the tier; for tier 2, 2 wins give 10 gold, 3 give 20, 5 give 50 and 10
	/// give one diamond chest. When DefineRewards calls this twice in one visit, both amounts are
	/// added but the popup shows only the last. A win value other than 2, 3, 5 or 10 grants
	/// nothing.
	/// </summary>
	void RewardsPlayer(int posRank,int win)
	{
		if(posRank ==0){
			
			if(win == 2)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = string.Empty+5;
				settings.myGold += 5;
				rewardsGo.SetActive(true);
			}else if(win == 3){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = string.Empty+10;
				settings.myGold += 10;
				rewardsGo.SetActive(true);
			}
			if(win == 5)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = string.Empty+30;
				settings.myGold += 30;
				rewardsGo.SetActive(true);
			}
			if(win == 10)
			{
				// Only the wood tier's 10-win reward adds to myChest; every other chest reward
				// below adds to myNewChest.
				UIImageReward.sprite = Resources.Load<Sprite>("chest_inapp_icon");

				UINbrReward.text = string.Empty+1;
				settings.myChest += 1;
				rewardsGo.SetActive(true);
			}
		}

		// From rock upward, labels are prefixed with "+", unlike the wood tier above.
		if(posRank == 1)
		{
			if(win == 2){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+5;
				settings.myGold += 5;
				rewardsGo.SetActive(true);
			}else if(win == 3){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+10;
				settings.myGold += 10;
				rewardsGo.SetActive(true);
			}
			if(win == 5)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+30;
				settings.myGold += 30;
				rewardsGo.SetActive(true);
			}
			if(win == 10)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("icon_diamondChest");
				UINbrReward.text = "+"+1;
				settings.myNewChest += 1;
				rewardsGo.SetActive(true);
			}

		}
		if(posRank ==2){
			if(win == 2){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+10;
				settings.myGold += 10;
				rewardsGo.SetActive(true);
			}else if(win == 3){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+20;
				settings.myGold += 20;
				rewardsGo.SetActive(true);
			}
			if(win == 5)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+50;
				settings.myGold += 50;
				rewardsGo.SetActive(true);
			}
			if(win == 10)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("icon_diamondChest");
				UINbrReward.text = "+"+1;
				settings.myNewChest += 1;
				rewardsGo.SetActive(true);
			}
		}
		if(posRank ==3){
			if(win == 2){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+20;
				settings.myGold += 20;
				rewardsGo.SetActive(true);
			}else if(win == 3){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+30;
				settings.myGold += 30;
				rewardsGo.SetActive(true);
			}
			if(win == 5)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+60;
				settings.myGold += 60;
				rewardsGo.SetActive(true);
			}
			if(win == 10)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("icon_diamondChest");
				UINbrReward.text = "+"+1;
				settings.myNewChest += 1;
				rewardsGo.SetActive(true);
			}
		}
		if(posRank ==4){
			if(win == 2){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+30;
				settings.myGold += 30;
				rewardsGo.SetActive(true);
			}else if(win == 3){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+60;
				settings.myGold += 60;
				rewardsGo.SetActive(true);
			}
			if(win == 5)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+100;
				settings.myGold += 100;
				rewardsGo.SetActive(true);
			}
			if(win == 10)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("icon_diamondChest");
				UINbrReward.text = "+"+3;
				settings.myNewChest += 3;
				rewardsGo.SetActive(true);
			}
		}
		if(posRank ==5){

			if(win == 2){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+50;
				settings.myGold += 50;
				rewardsGo.SetActive(true);
			}else if(win == 3){
				UIImageReward.sprite = Resources.Load<Sprite>("gold_stack");
				UINbrReward.text = "+"+100;
				settings.myGold += 100;
				rewardsGo.SetActive(true);
			}
			if(win == 5)
			{
				
				// The diamond tier gives a diamond chest at 5 wins instead of gold, and five
				// chests at 10 wins.
				UIImageReward.sprite = Resources.Load<Sprite>("icon_diamondChest");
				UINbrReward.text = "+"+1;
				settings.myNewChest += 1;
				rewardsGo.SetActive(true);
			}
			if(win == 10)
			{
				UIImageReward.sprite = Resources.Load<Sprite>("icon_diamondChest");
				UINbrReward.text = "+"+5;
				settings.myNewChest += 5;
				rewardsGo.SetActive(true);
			}
		}

	}

	/// <summary>
	/// Hides the reward icons already earned in a tier. allRewardsUI holds four icons per tier in
	/// milestone order, so tier n uses indices 4n to 4n+3, and every milestone at or below wins is
	/// hidden. For example, tier 3 with 5 wins hides indices 12, 13 and 14.
	/// </summary>
	void HideRewardsCollected(int posRank,int wins)
	{

		if(posRank == 0)
		{
			if(wins >= 2)
			{
				allRewardsUI[0].SetActive(false);
			}
			if(wins >= 3)
			{
				allRewardsUI[1].SetActive(false);
			}
			if(wins >= 5)
			{
				allRewardsUI[2].SetActive(false);
			}
			if(wins >= 10)
			{
				allRewardsUI[3].SetActive(false);
			}


		}
		if(posRank == 1)
		{
			if(wins >= 2)
			{
				allRewardsUI[4].SetActive(false);
			}
			if(wins >= 3)
			{
				allRewardsUI[5].SetActive(false);
			}
			if(wins >= 5)
			{
				allRewardsUI[6].SetActive(false);
			}
			if(wins >= 10)
			{
				allRewardsUI[7].SetActive(false);
			}
		}
		if(posRank == 2)
		{
			if(wins >= 2)
			{
				allRewardsUI[8].SetActive(false);
			}
			if(wins >= 3)
			{
				allRewardsUI[9].SetActive(false);
			}
			if(wins >= 5)
			{
				allRewardsUI[10].SetActive(false);
			}
			if(wins >= 10)
			{
				allRewardsUI[11].SetActive(false);
			}
		}
		if(posRank == 3)
		{
			if(wins >= 2)
			{
				allRewardsUI[12].SetActive(false);
			}
			if(wins >= 3)
			{
				allRewardsUI[13].SetActive(false);
			}
			if(wins >= 5)
			{
				allRewardsUI[14].SetActive(false);
			}
			if(wins >= 10)
			{
				allRewardsUI[15].SetActive(false);
			}
		}
		if(posRank == 4)
		{
			if(wins >= 2)
			{
				allRewardsUI[16].SetActive(false);
			}
			if(wins >= 3)
			{
				allRewardsUI[17].SetActive(false);
			}
			if(wins >= 5)
			{
				allRewardsUI[18].SetActive(false);
			}
			if(wins >= 10)
			{
				allRewardsUI[19].SetActive(false);
			}
		}
		if(posRank == 5)
		{
			if(wins >= 2)
			{
				allRewardsUI[20].SetActive(false);
			}
			if(wins >= 3)
			{
				allRewardsUI[21].SetActive(false);
			}
			if(wins >= 5)
			{
				allRewardsUI[22].SetActive(false);
			}
			if(wins >= 10)
			{
				allRewardsUI[23].SetActive(false);
			}
		}


	}



	/// <summary>
	/// Resets every row background to colorButton[0] and hides every reward group, so SelectCup can
	/// turn one back on.
	/// </summary>
	void unSelectAll()
	{
		foreach(Image UIback in backgroundCup)
		{
			UIback.color = colorButton[0];
		}


		foreach(GameObject go in allRewards)
		{
			go.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the reward popup; the amounts already added to settings stay.
	/// </summary>
	public void CloseRewards()
	{
		rewardsGo.SetActive(false);
		
	}
}

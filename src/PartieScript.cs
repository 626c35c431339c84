/*
 * Shows the end-of-match screen. ShowTitle reads the result from GameStateScript.curr_state,
 * grants experience (doubled when CheckBonusScript.bonus is set), updates the ranked rating with
 * an Elo-style formula, and sets the state back to none so the result is counted once. The
 * Add_experience coroutine works out the target slider value and any level-up, then Update lerps
 * the slider there and, on a level-up, shows rewards through validQuestScript. Leftover experience
 * past a level is kept in rest, and ContinueAddExp replays the animation from zero at the new
 * level. The fields addExp, valueExp, tmp_level, callAgain, levelup and rest carry this state
 * between those methods.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PartieScript : MonoBehaviour {

	public GameObject victoryGO;
	public GameObject defeatGO;
	public Text gameExperienceUI;
	public Text winBonusExperienceUI;
	public Text boostExperienceUI;
	public Text totalExperienceUI;
	
	public Text winTextUI;
	public Text bonusTextUI;
	public Text pseudoUI;
	public Text levelUI;
	public Slider sliderExperience;
	public Text txt_exp;
	
	public GameObject chest_reward;
	public GameObject gold_reward;
	public Text nbrKill;
	public Text nbrDeath;
	public Text nbrProjectiles;
	public Text nbrJump;
	public ParticleSystem levelUpParticles;
	public ParticleSystem winParticles;

	public ValidQuestLevelScript validQuestScript;

	public AdmobManagerScript admobManager;
	public GameObject continue_go;
	public GameObject goRanked;
	public Text bonusRating;
	public Color[] colorRating;
	
	public GameSettingsScript settings;
	bool addExp;
	int valueExp;
	int tmp_level;
	bool callAgain;
	bool levelup;
	int rest;
	GoogleAnalyticsV3 googleAnalytics;

	void Awake() {
		settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
		if (GameObject.Find("GAv3")) googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
	}

	void Start () {
		ShowTitle();
		admobManager.ShowAds();
	}

	void OnEnable () {
	}

	public void ShowTitle() {
		if (!CheckBonusScript.bonus) {
			boostExperienceUI.text = string.Empty;
			bonusTextUI.text = string.Empty;
		}
		// A level needs myLevel * 50 experience, for example 150 at level 3; Add_experience uses
		// the same threshold.
		sliderExperience.maxValue = (settings.myLevel * 50);
		sliderExperience.value = settings.myCurrExp;
		txt_exp.text = settings.myCurrExp + "/" + sliderExperience.maxValue;
		pseudoUI.text = PlayerPrefs.GetString("pseudo");
		levelUI.text = settings.myLevel + string.Empty;
		tmp_level = settings.myLevel;
		Check_next_rewards(tmp_level);
		ShowStats();
		if (GameStateScript.curr_state == GameStateScript.state.win_1vs1 ||
		    GameStateScript.curr_state == GameStateScript.state.win_ffa_1 ||
		    GameStateScript.curr_state == GameStateScript.state.win_ranked) {
			winParticles.Play();
			victoryGO.SetActive(true);
			defeatGO.SetActive(false);
			winBonusExperienceUI.text = "50";
			gameExperienceUI.text = "50";
			totalExperienceUI.text = "100";
			
			if (!CheckBonusScript.bonus) {
				
				// The coroutine is started before addExperience, so it captures the pre-reward
				// level and experience and animates from them. Its level-30 check also runs before
				// the first yield, on the old level.
				StartCoroutine(Add_experience(settings.myLevel, 100, settings.myCurrExp, 0.5f));
				settings.addExperience(100);	
			}
			else {
				boostExperienceUI.text = "100";
				totalExperienceUI.text = "200";
				StartCoroutine(Add_experience(settings.myLevel, 200, settings.myCurrExp, 0.5f));
				settings.addExperience(200);
			}
			if(GameStateScript.curr_state == GameStateScript.state.win_ranked) {
				GooglePlayServiceScript.valid_achievement(GooglePlayServiceScript.achievements.arena_win);
				// Rating first rises by a flat 20, then IWonRanked works from that raised value
				// and its result is floored at 3, so a win adds at least 23.
				settings.myRating += 20;
				int value = IWonRanked(settings.myRating, settings.myLastEnemy);
				if (value < 3) value = 3;
				goRanked.SetActive(true);
				bonusRating.text = "+" + value;
				bonusRating.color = colorRating[0];
				settings.myRating += value;
				settings.myRankedWin = settings.SaveRankedWin + 1;
				settings.myWinArena ++;
			}
			settings.myWinGame ++;
			settings.myPlayGame ++;
			
		}
		
		if (GameStateScript.curr_state == GameStateScript.state.defeat_1vs1 ||
		    GameStateScript.curr_state == GameStateScript.state.defeat_ffa ||
		    GameStateScript.curr_state == GameStateScript.state.defeat_ranked) {
			victoryGO.SetActive(false);
			defeatGO.SetActive(true);
			
			winTextUI.text = string.Empty;
			winBonusExperienceUI.text = string.Empty;
			gameExperienceUI.text = "50";
			totalExperienceUI.text = "50";
			if (!CheckBonusScript.bonus) {
				StartCoroutine(Add_experience(settings.myLevel, 50, settings.myCurrExp, 0.5f));
				settings.addExperience(50);	
			} else {
				boostExperienceUI.text = "50";
				totalExperienceUI.text = "100";
				
				StartCoroutine(Add_experience(settings.myLevel, 100, settings.myCurrExp, 0.5f));
				settings.addExperience(100);
			}
			if(GameStateScript.curr_state == GameStateScript.state.defeat_ranked) {
				int value = ILostRanked(settings.myRating, settings.myLastEnemy);
				goRanked.SetActive(true);
				bonusRating.text = "-" + value;
				bonusRating.color = colorRating[1];
				settings.myRating -= value;
				settings.myRankedWin = 0;
				settings.myDefeatArena ++;
			}
			settings.myPlayGame ++;
		}
		GameStateScript.curr_state = GameStateScript.state.none;
	}

	int IWonRanked(float myRating, float enemyRating) {
		// Because myRating is passed as settings.myRating, this is the truncated K * (1 - E). For
		// example, 1020 against 1000 gives E of about 0.529 and K of 30, so 14.
		return (int)(myRating + K_value(myRating) * (1f - Estimation(myRating,enemyRating))) - settings.myRating;
	}
	
	int ILostRanked(float myRating, float enemyRating) {
		// With equal ratings of 1000, E is 0.5 and K is 30, so the rating drops by 15.
		return settings.myRating - (int)(myRating + K_value(myRating) * (0f - Estimation(myRating,enemyRating)));
	}

	float Estimation (float player_1, float player_2) {
		float estimate = 0f;
		// Expected score of player_1: 0.5 for equal ratings, higher when player_1 is rated above
		// player_2.
		estimate = 1f / (1f + Mathf.Pow(10, (player_2 - player_1) / 400));
		return estimate;
	}
	
	/// <summary>
	/// Higher ratings get smaller steps: below 1000 gives 80, below 2000 gives 30, up to 2400 gives
	/// 25, and above that 20.
	/// </summary>
	int K_value (float elo) {
		if (elo < 1000) {
			return 80;
		} else if (elo < 2000) {
			return 30;
		} else if (elo <= 2400) {
			return 25;
		}
		return 20;
	}
	
	void ShowStats() {
		nbrKill.text = settings.countKill + string.Empty;
		nbrDeath.text = settings.countDead + string.Empty;
		nbrProjectiles.text = settings.countProjectiles + string.Empty;
		nbrJump.text = settings.countJump + string.Empty;
	}

	/// <summary>
	/// Previews the next level's reward: levels 4, 9 and so on up to 29 lead to a chest level in
	/// Calcul_rewards, and all others to gold.
	/// </summary>
	void Check_next_rewards(int level) {
		if (level == 4 || level == 9 || level == 14 || level == 19
		    || level == 24 || level == 29) {
			chest_reward.SetActive(true);
			gold_reward.SetActive(false);
		} else {
			chest_reward.SetActive(false);
			gold_reward.SetActive(true);
		}
	}
	
	/// <summary>
	/// Example: at level 3 with currExp 120, adding 100 exceeds 150, so rest is 70, tmp_level
	/// becomes 4 and the slider targets 150. Landing on exactly 150 levels up with no rest and no
	/// second pass.
	/// </summary>
	IEnumerator Add_experience(int level, int experience, int currExp, float waitingTime) {
		Debug.Log ("level " + level + " // xp" + experience + " // currExp " + currExp);
		if (settings.myLevel >= 30) {
			experience = 0;
		}
		yield return new WaitForSeconds(waitingTime);
		rest = 0;
		levelup = false;
		callAgain = false;
		if(currExp + experience > level * 50) {
			callAgain = true;
			rest = (currExp + experience) - (level * 50);
			levelup = true;
			tmp_level += 1;

		} else if (currExp + experience == level * 50) {
			rest = 0;
			levelup = true;
			tmp_level += 1;
		}
		if (levelup) {
			googleAnalytics.LogEvent("Level",""+tmp_level,string.Empty,1);
		}
		sliderExperience.maxValue =(level * 50);
		sliderExperience.value = currExp;
		valueExp = currExp + experience - rest;
		addExp = true;
	}

	void Update () {
		if (addExp) {
			// The target overshoots valueExp by (tmp_level + 1) * 5 so the lerp crosses valueExp
			// in finite time instead of only approaching it; the check below then snaps it.
			sliderExperience.value = Mathf.Lerp(sliderExperience.value, valueExp + ((tmp_level+1) * 50f / 10f), Time.deltaTime * 5f);
			if (valueExp-sliderExperience.value < 0.1f) {
				sliderExperience.value = valueExp;
				addExp = false;
				// On a level-up the continue button is held back while leftover remains; with
				// leftover the flow goes on through ContinueAddExp.
				if (callAgain || levelup) {
					Check_next_rewards(tmp_level);
					levelUpParticles.Play();
					levelUI.text = tmp_level+ string.Empty;
					sliderExperience.value = 0;
					validQuestScript.Show(Calcul_rewards(),Calcul_gold());
					if (!callAgain) {
						continue_go.SetActive(true);
					}
				} else {
					continue_go.SetActive(true);
				}

			}
			txt_exp.text = ((int)sliderExperience.value) + "/" + sliderExperience.maxValue;
		}
	}

	ValidQuestLevelScript.type Calcul_rewards() {
		int level = tmp_level;
		if (level == 5 || level == 10 || level == 15 || level == 20 || level == 25 || level == 30) {
			// The chest is added here as a side effect, once per level-up, since Update calls this
			// once when the animation ends.
			settings.myChest ++;
			return ValidQuestLevelScript.type.chest_level;
		} else return ValidQuestLevelScript.type.level_up;
	}

	int Calcul_gold() {
		int level = tmp_level;
		int gold = 0;
		// Level 2 pays 150, and later levels pay 10 to 35 by band, doubled with the bonus. Levels
		// 5, 10 and so on up to 30 pay 0 because they give a chest, and levels above 30 match no
		// band and also pay 0.
		if (level == 2) {
			gold = 150;
		} else if (level <= 4)	gold = 10;
		else if (level <= 9)	gold = 15;
		else if (level <= 14)	gold = 20;
		else if (level <= 19)	gold = 25;
		else if (level <= 24)	gold = 30;
		else if (level <= 29)	gold = 35;
		if (CheckBonusScript.bonus) {
			gold *= 2;
		}
		if (level == 5 || level == 10 || level == 15 || level == 20 || level == 25 || level == 30) {
			gold = 0;
		}
		settings.myGold += gold;
		return gold;
	}

	public void ContinueAddExp() {
		if (callAgain) {
			StartCoroutine(Add_experience (tmp_level, rest, 0, 0.1f));
		}
	}
}

/*
 * Scores a driving run from the player car's speed, lane position and overtakes, and turns the run
 * into cash and a saved highscore. Start reads the lane, mode and level from GameController2 on
 * the MAIN-tagged object and loads the stored highscore for that combination. SetPlayer has to run
 * before any scoring, because Update skips the scoring while playerCar is unset. Each frame Update
 * adds speed points and opposing-lane points, with the bonus windows shared through curHighSpeed,
 * curOpposingLane and the combo fields. PlayerCrashed sets stopScore, fills the result labels,
 * pays out cash and saves the score.
 */
using UnityEngine;
using System.Collections;

public class Scores : MonoBehaviour {
	public static Scores Instance;
	private ScoresXml scoresXml;
	private float score;
	private PlayerCar playerCar;
	/// <summary>
	/// Points for the first overtake of a combo. Each later overtake in the same combo raises the
	/// bonus by 100.
	/// </summary>
	private int overtakeScore=100;
	private float curOpposingLane;
	private float curHighSpeed;

	private float sumOpposingLane;
	private float sumHighSpeed;
	private int totalOvertakes;

	/// <summary>
	/// The prices below turn run totals into cash. The high-speed and opposing-lane sums are
	/// seconds, the overtakes are a count, and distance is in the units returned by
	/// GetTotalDistance.
	/// </summary>
	private int opposingLanePrice=25;
	private int highSpeedPrice=12;
	private int overtakesPrice=25;
	private float distancePrice=0.25f;
	private int opposingLaneCash;
	private int highSpeedCash;

	private int overtakesCash;
	private int distanceCash;
	private int totalCash;

	private Color textColor;
	private GUIController guiCtrl;
	private GameController2 gameCtrl;
	
	public bool stopScore;
	
	private int gameLane;
	private int gameMode;
	private int gameLevel;
	private float highscore;
	private bool isComboOvertake;
	private int bonusOvertakeScore;
	private float bonusOvertakeCountdown;
	
	private bool tutorialMode;

	private bool sendHighSpeed;
	private bool sendOpposingLane;
	private bool sendScore;

	private float tierRate;
	private int destroyedTraffic;
	private bool isSpeedOver150;

	private float speedOver150time;

	private float carSpeed;

	private void Awake(){
		Instance=this;
		scoresXml=GetComponent<ScoresXml>();
	}
	void Start () {
		GameObject oMain=GameObject.FindGameObjectWithTag("MAIN");
		gameCtrl=oMain.GetComponent<GameController2>();
		guiCtrl=oMain.GetComponent<GUIController>();

		gameLane=gameCtrl.CurGameDirection;
		gameMode=gameCtrl.CurGameMode;
		gameLevel=gameCtrl.CurGameLevel;
		highscore=scoresXml.LoadScore(gameLevel,gameMode,gameLane);
		if(gameCtrl.CurGameMode==Constants.TUTORIAL_MODE)	tutorialMode=true;
		
	}
	
	public void SetPlayer(Transform _playerCar){
		playerCar=_playerCar.GetComponent<PlayerCar>();
		// Cars that cost more earn faster. A price of 300000 gives 0.5*1+1 = 1.5, and a price of 0
		// gives 1.
		tierRate=0.5f * (playerCar.carPrice / 300000f) + 1f;
	}
	void Update () {
		if(!stopScore){
			if(playerCar){
				carSpeed = playerCar.GetCurrentSpeed();
				textColor=Color.yellow;
				CalcHighSpeedScores();
				CalcOpposingLaneScores();
				
				
				// Flips on every frame, so the score label is only refreshed on alternate frames.
				sendScore = !sendScore;
				if(sendScore){
					guiCtrl.ShowScore(score.ToString("0."),textColor);
				}
				//reset combo
				bonusOvertakeCountdown-=Time.deltaTime;
				// The countdown is set to 3 by each overtake, so a combo ends 3 seconds after the
				// last overtake.
				if(bonusOvertakeCountdown < 0) 	isComboOvertake=false;
			}
		}
		
		// Stops with the scoring, so time after a crash does not count toward the 150 timer.
		if(isSpeedOver150 && !stopScore){
			speedOver150time += Time.deltaTime;
			// isSpeedOver150 and the timer are cleared whenever the speed drops below 150, so this
			// only fires after 20 unbroken seconds at that speed.
			if(speedOver150time >= 20f){
				//report progress speed 150 for 20s
				if(Social2.Instance)	Social2.Instance.ReportProgress(5);
				speedOver150time=0;
				isSpeedOver150=false;
			}
		}
	}
	private void CalcHighSpeedScores(){
		sendHighSpeed = !sendHighSpeed;
		if(sendHighSpeed){
			guiCtrl.ShowHighSpeed(false,null);
		}
		
		// Speeds above 85 earn 0.12 per unit of speed per second. At speed 100, tierRate 1.5 and a
		// frame of 0.02 s, that adds 0.36. Speeds from 60 to 85 earn half that rate. At 60 or
		// below the combo is also cancelled.
		if(carSpeed > 85){
			score += Time.deltaTime * carSpeed * 0.12f * tierRate;
			textColor=Color.green;
			curHighSpeed+=Time.deltaTime;
			sumHighSpeed+=Time.deltaTime;
			if(sendHighSpeed){
				guiCtrl.ShowHighSpeed(true,curHighSpeed.ToString("0.0"));
			}
		}else if(carSpeed > 60){
			curHighSpeed=0f;
			score += Time.deltaTime * carSpeed * 0.06f * tierRate;
		}else{
			curHighSpeed=0f;
			isComboOvertake=false;
		}
	}
	private void CalcOpposingLaneScores(){
		if(carSpeed > 60){
			// Lane 1 counts x < 0 as the opposing lane and lane 3 counts x > 0. Lane 2 counts
			// every position.
			if(gameLane==1){
				float _x = playerCar.GetPositionX();
				if(_x < 0)	CalcScores();
				else{
					curOpposingLane=0f;
					guiCtrl.ShowOpposingLane(false,null);
				}
			}else if(gameLane == 2){
				CalcScores();
			}else if(gameLane==3){
				float _x = playerCar.GetPositionX();
				if(_x > 0)	CalcScores();
				else{
					curOpposingLane=0f;
					guiCtrl.ShowOpposingLane(false,null);
				}
			}
			
		}else{
			curOpposingLane=0f;
			guiCtrl.ShowOpposingLane(false,null);
		}
		
		if(carSpeed>= 150) isSpeedOver150=true;
		else{
			isSpeedOver150=false;
			speedOver150time=0f;
		}
	}
	private void CalcScores(){
		// Adds 10 points per second times tierRate while the car is in the opposing lane.
		score += Time.deltaTime * 10f * tierRate;

		textColor=Color.green;
		curOpposingLane+=Time.deltaTime;
		sumOpposingLane+=Time.deltaTime;
		guiCtrl.ShowOpposingLane(true,curOpposingLane.ToString("0.0"));
		
	}
	
	private void SaveScore(){
		// Compares against the highscore loaded in Start.
		if(highscore < score){
			scoresXml.SaveScore(gameLevel,gameMode,gameLane,score);
			ReportScore(gameMode);
			guiCtrl.highscoreLabel.gameObject.SetActive(true);
		}
		else
			guiCtrl.highscoreLabel.gameObject.SetActive(false);
		if(score >= 15000){
			//report achievement game faster
			if(Social2.Instance)	Social2.Instance.ReportProgress(2);
		}
			
	}
	private void PlayerCrashed () {
		if(!stopScore){
			stopScore=true;
			guiCtrl.yourScores.text = score.ToString("0.");
			guiCtrl.totalDistance.text = playerCar.GetTotalDistance().ToString("0.");
			guiCtrl.totalHighSpeed.text=sumHighSpeed.ToString("0.0");
			guiCtrl.totalOpposingLane.text=sumOpposingLane.ToString("0.0");
			guiCtrl.totalOvertakes.text=totalOvertakes.ToString();
			
			guiCtrl.cashDistance.text=(playerCar.GetTotalDistance()*distancePrice).ToString("0.");
			guiCtrl.cashHighSpeed.text=(sumHighSpeed*highSpeedPrice).ToString("0.");
			guiCtrl.cashOpposingLane.text=(sumOpposingLane*opposingLanePrice).ToString("0.");
			guiCtrl.cashOvertakes.text=(totalOvertakes*overtakesPrice).ToString("0.");
			
			// Sums the same products shown above and floors the result. For example, a distance of
			// 2000 gives 500, 10 s of high speed gives 120, 4 s in the opposing lane gives 100 and
			// 3 overtakes give 75, for 795 in total.
			totalCash=Mathf.FloorToInt(playerCar.GetTotalDistance()*distancePrice+sumHighSpeed*highSpeedPrice+sumOpposingLane*opposingLanePrice+totalOvertakes*overtakesPrice);
			
			guiCtrl.yourCash.text = totalCash.ToString("0.");
			GameObject.FindGameObjectWithTag("MAIN").GetComponent<PlayerMoney>().AddPlayerMoney(totalCash);
			
			SaveScore();
		}
		
	}
	
	private IEnumerator CloseOvertake(){
		if(!tutorialMode){
			// Waits 0.1 s and then checks speed and crash state, so an overtake that ends in a
			// crash scores nothing. In tutorial mode no points are given.
			yield return new WaitForSeconds(0.1f);
			//check speed > 60; get points
			if(carSpeed > 60 && playerCar.crashed==false){
				if(!isComboOvertake){
					//start combo
					bonusOvertakeScore=overtakeScore;
					score+=overtakeScore;
					isComboOvertake=true;
					guiCtrl.ShowFloatingMessage("+" + overtakeScore.ToString());
				}else{
					//still combo
					//increase bonus score
					if(bonusOvertakeScore<1000)	bonusOvertakeScore+=100;
					score+=bonusOvertakeScore;
					guiCtrl.ShowFloatingMessage("+" + bonusOvertakeScore.ToString());
				}
				bonusOvertakeCountdown=3f;
				totalOvertakes++;
			}
		}else{
			yield return null;
		}
		
	}
	private void ReportScore(int leaderboard){
		if(Social2.Instance)	Social2.Instance.ReportScore(leaderboard,score);
	}

	private void CalcDestroyedTraffic(){
		destroyedTraffic++;
		// Once the count reaches 5, every later call reports the progress again.
		if(destroyedTraffic >= 5 && Social2.Instance){
			Social2.Instance.ReportProgress(4);
		}
	}
}

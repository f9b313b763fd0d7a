using UnityEngine;

public class ScoreRecorder {
	
	private static int score;
	private static int multiplier = 1;
	private static bool isRecording;
	
	// kills by the same shot within this many seconds are a multi-kill
	private static float chainTime = 1.0f;
	private static int lastBulletID;
	private static float lastKillTime;
	private static int killChain;
	
	public static void CheckSavedScores(){
		if(!PlayerPrefs.HasKey("HighScore_Story")){
			PlayerPrefs.SetInt("HighScore_Story", 0);
		}
		if(!PlayerPrefs.HasKey("HighScore_Arcade")){
			PlayerPrefs.SetInt("HighScore_Arcade", 0);
		}
		if(!PlayerPrefs.HasKey("HighestRound_Arcade")){
			PlayerPrefs.SetInt("HighestRound_Arcade", 0);
		}
	}
	
	public static void StartRecording(int _wave, int _colors){
		score = 0;
		killChain = 0;
		// a later start and more colours to juggle are worth more
		multiplier = _wave + _colors;
		isRecording = true;
	}
	
	public static void StopRecording(){
		isRecording = false;
	}
	
	public static void CalculateScore(int _enemyLevel, int _hits, int _damage, int _bulletID){
		if(!isRecording){
			return;
		}
		
		if(_bulletID == lastBulletID && Time.time - lastKillTime <= chainTime){
			killChain++;
		} else {
			killChain = 1;
		}
		lastBulletID = _bulletID;
		lastKillTime = Time.time;
		
		// the enemy's level, the final blow, and a bonus that shrinks with every hit it took
		int points = 10 * _enemyLevel + _damage + 10 * _enemyLevel / _hits;
		score += points * killChain * multiplier;
	}
	
	public static int GetScore(){
		return score;
	}
	
	public static void CheckStoryScore(){
		if(score > PlayerPrefs.GetInt("HighScore_Story")){
			PlayerPrefs.SetInt("HighScore_Story", score);
		}
	}
	
	public static void CheckArcadeScore(int _wave){
		if(score > PlayerPrefs.GetInt("HighScore_Arcade")){
			PlayerPrefs.SetInt("HighScore_Arcade", score);
		}
		if(_wave > PlayerPrefs.GetInt("HighestRound_Arcade")){
			PlayerPrefs.SetInt("HighestRound_Arcade", _wave);
		}
	}
}

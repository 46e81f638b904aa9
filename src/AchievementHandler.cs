using UnityEngine;

public class AchievementHandler : MonoBehaviour {

	public static AchievementHandler staticscript_AchHandler;

	// Use this for initialization
	void OnEnable () {

		// The first enabled instance stays the shared one, and later instances never replace it.
		if (staticscript_AchHandler == null) {
			staticscript_AchHandler = this;
		}

	}

	void OnDisable(){
		if (staticscript_AchHandler != null) {
		}
	}
	
	void Start () {
	
	}

	//----------------------- Awards
	public void LevelOneComplete(){
		Debug.Log ("Good pupil Achievement");
	}
	public void ThemeOneComplete(){
		Debug.Log ("City bus Driver");
	}
	public void ThemeTwoComplete(){
		Debug.Log ("City bus Driver");
	}

	public void TenFinesPaid(){
		// The fine is counted before the check, so "Felon achieved" first logs on the tenth call
		// and again on every later call.
		PlayerPrefs.SetInt(StaticVariables.sv_iprefFinePaid,PlayerPrefs.GetInt(StaticVariables.sv_iprefFinePaid)+1);
		if (PlayerPrefs.GetInt(StaticVariables.sv_iprefFinePaid)>=10) {
			Debug.Log ("Felon achieved");
		}
		Debug.Log ("Felon");
	}
	public void RecklessDriver(){
		// The crash is counted before the check, so the award logs from the twentieth crash
		// onward.
		PlayerPrefs.SetInt(StaticVariables.sv_iprefCrashNumber,PlayerPrefs.GetInt(StaticVariables.sv_iprefCrashNumber)+1);
		if (PlayerPrefs.GetInt(StaticVariables.sv_iprefCrashNumber)>=20) {
			Debug.Log ("Reckless Driver achieved");
		}
		Debug.Log ("Reckless Driver");
	}

	//----------------------- Trophy
	public void OneKExp(){
		Debug.Log ("1k exp");
	}
	public void FiveKExp(){
		Debug.Log ("5k exp");
	}
	public void FifteenKExp(){
		Debug.Log ("15k exp");
	}
	public void BoughtLastBus(){
		Debug.Log ("Last Bus Bought");
	}
	public void BoughtAllBus(){
		Debug.Log ("All Bus Bought");
	}
}

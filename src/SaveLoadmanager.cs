/*
 * Keeps level progress for three difficulties in static 100-entry int arrays and saves each array
 * to PlayerPrefs as a space-separated string. In the code, -1 marks a locked level, 0 an unlocked
 * one and 1 a cleared one. Awake loads or creates the data only in the splash scene; later scenes
 * rely on the static arrays, which persist across loads. The lock flags in GlobalStatic come from
 * each difficulty's first entry.
 */
using UnityEngine;

public class SaveLoadmanager : MonoBehaviour {

	public static int[] easyInformation = new int[100];
	public static int[] mediumInformation = new int[100];
	public static int[] hardInformation = new int[100];

	public const string EASY_MAP_KEY = "EASY_MAP_KEY";
	public const string MEDIUM_MAP_KEY = "MEDIUM_MAP_KEY";
	public const string HARD_MAP_KEY = "HARD_MAP_KEY";

	public static bool isMediumLock;
	public static bool isHardLock;

	void Awake() {
		if(Application.loadedLevelName != "0.SplashScene")
			return;

		var tryString = PlayerPrefs.GetString(EASY_MAP_KEY,string.Empty);

		// An empty easy key is treated as a first run. Otherwise all three keys are read, on the
		// assumption that the medium and hard keys exist too.
		if(tryString == string.Empty) {
			firstTimePlayer();
		}
		else {

			easyInformation = stringToIntArray(PlayerPrefs.GetString(EASY_MAP_KEY));
			mediumInformation = stringToIntArray(PlayerPrefs.GetString(MEDIUM_MAP_KEY));
			hardInformation = stringToIntArray(PlayerPrefs.GetString(HARD_MAP_KEY));
		}

		if(mediumInformation[0] == -1)
			GlobalStatic.lockMedium = true;
		else
			GlobalStatic.lockMedium = false;

		if(hardInformation[0] == -1)
			GlobalStatic.lockHard = true;
		else
			GlobalStatic.lockHard = false;
	}

	/// <summary>
	/// Starts with easy levels 1–3 unlocked and everything else locked, then saves all three
	/// arrays.
	/// </summary>
	public void firstTimePlayer() {

		Debug.Log("REGENERATE EVERYTHING");

		easyInformation[0]  = 0;	// EASY
		easyInformation[1]  = 0;
		easyInformation[2]  = 0;
		for(int i=3;i<100;i++)
			easyInformation[i] = -1;

		PlayerPrefs.SetString(EASY_MAP_KEY,IntArrayToString(easyInformation));

		for(int i=0;i<100;i++)		// MEDIUM
			mediumInformation[i] = -1;

		PlayerPrefs.SetString(MEDIUM_MAP_KEY,IntArrayToString(mediumInformation));

		for(int i=0;i<100;i++)		// HARD
			hardInformation[i] = -1;

		PlayerPrefs.SetString(HARD_MAP_KEY,IntArrayToString(hardInformation));


		GlobalStatic.lockMedium = true;
		GlobalStatic.lockHard = true;
	}


	/// <summary>
	/// Each value must be a single digit with an optional leading minus sign, which holds for -1, 0
	/// and 1, and there can be at most 100 values. Example: "0 0 -1 " becomes 0, 0, -1, and the
	/// rest of the 100 entries stay 0.
	/// </summary>
	public int[] stringToIntArray(string stringIn) {

		int[] returnArray = new int[100];
		char[] charArray = stringIn.ToCharArray();

		int counter = 0;

		for(int i=0;i<charArray.Length;i++) {

			if(charArray[i] != ' ') {		// -1     1
				if(charArray[i] == '-') {
					// A minus sign is joined with the character after it, so "-1" is parsed as one
					// value.
					var combineString = charArray[i].ToString() + charArray[i+1].ToString();
					i++;

					returnArray[counter] = int.Parse(combineString);

					counter++;
				}
				else {
					var wantedString = charArray[i].ToString();
					returnArray[counter] = int.Parse(wantedString);

					counter++;
				}
			}


		}

		return returnArray;
	}

	/// <summary>
	/// Every value gets a trailing space, so {0, -1} becomes "0 -1 ". stringToIntArray skips the
	/// spaces.
	/// </summary>
	public string IntArrayToString(int[] arrayIn) {
		var returnString = string.Empty;

		for(int i=0;i<arrayIn.Length;i++)
			returnString += arrayIn[i].ToString() + " ";

		return returnString;
	}

	/// <summary>
	/// level is 1-based and hardness is 1 to 3. The array is marked cleared and saved only if the
	/// level was not already cleared.
	/// </summary>
	public void ClearLevel(int level,int hardness) {
		switch(hardness) {
		case 1:
			if(easyInformation[level-1] != 1) {
				easyInformation[level-1] = 1;
				PlayerPrefs.SetString(EASY_MAP_KEY,this.IntArrayToString(easyInformation));
			}

			break;
		case 2:
			if(mediumInformation[level-1] != 1) {
				mediumInformation[level-1] = 1;
				PlayerPrefs.SetString(MEDIUM_MAP_KEY,this.IntArrayToString(mediumInformation));
			}
			break;
		case 3:
			if(hardInformation[level-1] != 1) {
				hardInformation[level-1] = 1;
				PlayerPrefs.SetString(HARD_MAP_KEY,this.IntArrayToString(hardInformation));
			}
			break;
		default:
			Debug.LogWarning("HOW !!!");
			break;
		}
	}

	public void UnlockLevel(int level,int hardness) {
		switch(hardness) {
		case 1:
			// Never downgrades a cleared level. A locked or already unlocked level is set to 0 and
			// saved again.
			if(easyInformation[level-1] != 1) {
				easyInformation[level-1] = 0;
				PlayerPrefs.SetString(EASY_MAP_KEY,this.IntArrayToString(easyInformation));
			}

			break;
		case 2:
			if(mediumInformation[level-1] != 1) {
				mediumInformation[level-1] = 0;
				PlayerPrefs.SetString(MEDIUM_MAP_KEY,this.IntArrayToString(mediumInformation));
			}
			break;
		case 3:
			if(hardInformation[level-1] != 1) {
				hardInformation[level-1] = 0;
				PlayerPrefs.SetString(HARD_MAP_KEY,this.IntArrayToString(hardInformation));
			}
			break;
		default:
			Debug.LogWarning("HOW !!!");
			break;
		}
	}

	/// <summary>
	/// Overwrites the whole medium array, so any medium progress is replaced by levels 1–3 unlocked
	/// and the rest locked.
	/// </summary>
	public void UnlockMediumMode() {

		mediumInformation[0]  = 0;
		mediumInformation[1]  = 0;
		mediumInformation[2]  = 0;

		for(int i=3;i<100;i++)
			mediumInformation[i] = -1;

		PlayerPrefs.SetString(MEDIUM_MAP_KEY,IntArrayToString(mediumInformation));

		GlobalStatic.lockMedium = false;
	}

	/// <summary>
	/// Overwrites the whole hard array in the same way as UnlockMediumMode.
	/// </summary>
	public void UnlockHardMode() {

		hardInformation[0]  = 0;
		hardInformation[1]  = 0;
		hardInformation[2]  = 0;

		for(int i=3;i<100;i++)
			hardInformation[i] = -1;

		PlayerPrefs.SetString(HARD_MAP_KEY,IntArrayToString(hardInformation));

		GlobalStatic.lockHard = false;
	}
}

/*
 * Draws one level tile on the map and starts that level when the tile is clicked. The level number
 * is read from the tile's label and used to look up saved progress for the current stage. A state
 * of -1 means locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapIcon : MonoBehaviour {
	
	public int levelNumber;
	public int levelState;
	
	public Image backgroundImage;
	public Image lockImage;
	public Image coinImage;
	
	public Text levelInformation;
	
	public Sprite[] backgroundSprite;
	public Sprite[] coinSprite;
	
	public Button thisButton;
	FXSound fxSound;
	
	void Awake()
	{
		fxSound = FXSound.Instance;
		thisButton.onClick.AddListener(OnButtonClick);
	}
	
	void OnDestroy()
	{
		thisButton.onClick.RemoveListener(OnButtonClick);
	}
	
	// Use this for initialization
	void Start () {
		
		// The label text must be a plain integer. Level 1 maps to index 0 of the save array.
		levelNumber = int.Parse(levelInformation.text);
		
		if(GlobalStatic.currentStage == 1)
		{
			levelState = SaveLoadmanager.easyInformation[levelNumber - 1];
		}
		else if(GlobalStatic.currentStage == 2)
		{
			levelState = SaveLoadmanager.mediumInformation[levelNumber - 1];
		}
		else 
		{
			// Any stage other than 1 or 2 reads the hard array.
			levelState = SaveLoadmanager.hardInformation[levelNumber - 1];
		}
		
		TileSetUp();
	}
	
	public  void TileSetUp()
	{
		if(levelState == -1)
		{
			lockImage.gameObject.SetActive(true);
			backgroundImage.sprite = backgroundSprite[0];
			// Every fifth level uses its own coin sprites, indices 3 to 5; the others use 0 to 2.
			// For example, level 10 unlocked with state 0 shows coinSprite[4].
			coinImage.sprite = coinSprite[(levelNumber % 5 == 0)? 3 : 0];
		}
		else
		{
			lockImage.gameObject.SetActive(false);
			backgroundImage.sprite = backgroundSprite[1];
			if(levelNumber % 5 == 0)		coinImage.sprite = coinSprite[(levelState == 0)? 4 : 5];
			else							coinImage.sprite = coinSprite[(levelState == 0)? 1 : 2];
		}
		
	}
	
	void OnButtonClick()
	{
		if(levelState == -1)
		{
			return;	
		}
		fxSound.PlayMeowSound();
		GlobalStatic.currentLevel = levelNumber;
		// Each later stage shortens the timer by one reduction step. Stage 1 gets the full
		// GAME_TIMER, and stage 3 loses two steps.
		GlobalStatic.currentTimer = AppConfig.GAME_TIMER - (AppConfig.GAME_REDUCE_TIME_PER_STAGE * (GlobalStatic.currentStage - 1));
		SceneHandler.Instance.Load(SceneType.Countdown);
	}
}

/*
 * Pages a level map through four pages, turned by the arrow buttons or a horizontal swipe. Both
 * only change currentPage. Update then slides the map panel toward that page's position whenever
 * the pointer is not held down.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapSelectionScene : MonoBehaviour
{
	public  Button					btLeftArrow;
	public  Button					btRightArrow;
	
	public	Image[]					dotImage;

	public  Image					mapPanel;

	public Image[] 					arrowImage;

	public Sprite[] 				arrowSprite;

	public Sprite[] 				dotSprite;

	public Image 					StageImage;

	public Sprite[] 				StageSprite;

	int currentPage;
	float fixedPosition;

	private Vector2 					startMousePos;
	private Vector2 					endMousePos;
	private float 						touchDuration;
	private float						touchDistance;

	
	void Awake()
	{
		currentPage = 1;
		StageImage.sprite = StageSprite[GlobalStatic.currentStage-1];

		startMousePos 		=		Vector2.zero;
		endMousePos 		= 		Vector2.zero;
		touchDuration 		=		0f;
		touchDistance 		=		0f;
	}
	
	void OnEnable()
	{
		btLeftArrow.onClick.AddListener(OnLeftArrowButtonClicked);
		btRightArrow.onClick.AddListener(OnRightArrowButtonClicked);
	}
	
	void OnDestroy()
	{
		btLeftArrow.onClick.RemoveListener(OnLeftArrowButtonClicked);
		btRightArrow.onClick.RemoveListener(OnRightArrowButtonClicked);
	}
	
	// Update is called once per frame
	void Update()
	{
		if(!Input.GetMouseButton(0))
		{
			// The panel moves only while the pointer is released. While the pointer is held, the
			// panel stays where it is.
			moveToPage(currentPage);
		}
		if(Input.GetMouseButtonDown(0))
		{
			startMousePos 		= (Vector2)Input.mousePosition;
			touchDuration 		= 0f;
		}
		
		if(Input.GetMouseButton(0))
		{
			touchDuration += Time.deltaTime;
		}
		
		if(Input.GetMouseButtonUp(0)) 
		{
			
			endMousePos 		= (Vector2)Input.mousePosition;
			
			// Converts both points to fractions of the screen size, so the thresholds below work
			// on any resolution.
			startMousePos = new Vector2 (startMousePos.x / Screen.width, startMousePos.y / Screen.height);
			endMousePos = new Vector2 (endMousePos.x / Screen.width, endMousePos.y / Screen.height);

			// Presses shorter than 0.05 s count as taps and are ignored.
			if (touchDuration < 0.05f)
			{
				Debug.Log ( "Min Touch time");
				return;
			}
			
			touchDistance = Mathf.Abs(endMousePos.x - startMousePos.x);
			// A horizontal move under 5% of the screen width is ignored.
			if (touchDistance < 0.05f)
			{
				Debug.Log( "Min touch distance");
				return;
			}
			// Only swipes that start in the central area turn the page: x from 0.15 to 0.85 and y
			// from 0.25 to 0.725.
			if(startMousePos.x < 0.15f || startMousePos.x > (1f - 0.15f) ||  startMousePos.y < 0.25f || startMousePos.y > 0.725f)
			{
				return;
			}

			// Dragging to the right shows the previous page.
			if ((endMousePos.x - startMousePos.x) > 0)
			{
				PreviousPage();
			}
			else
			{
				NextPage();
			}
		}
	}
	
	void moveToPage(int page)
	{
		// Pages are 580 units apart. Page 1 targets 870 and page 4 targets -870.
		float target = 1450 -(580 * (page));
		
		for(int i = 0; i < 4; i++)
		{
			dotImage[i].sprite = dotSprite[0];
		}
		// Highlights the dot for currentPage. dotImage needs at least four entries.
		dotImage[(currentPage - 1)].sprite = dotSprite[1];

		float moveSpeed = 1500f;
		float screenRatio = (float)Screen.width/(float)Screen.height;
		
		// Screens with an aspect ratio between 0.72 and 0.78 use 1100-unit pages and a faster
		// speed; page 1 then targets 1660.
		if (screenRatio < 0.78f && screenRatio > 0.72f) //IpdAir
		{
			target = 2760 -(1100 * (page));
			moveSpeed = 2900f;
		}

		// MoveTowards limits each frame's step to deltaTime × speed, so the panel eases into place
		// without overshooting.
		mapPanel.rectTransform.localPosition	= Vector3.MoveTowards(mapPanel.rectTransform.localPosition, new Vector3(target, 255f, 0f), Time.deltaTime * moveSpeed);

	}

	void OnLeftArrowButtonClicked()
	{
		// The click sound plays only when there is a page to move to.
		if ( currentPage != 1)
		{
			FXSound.Instance.PlayFXSound(null);
		}
		PreviousPage();
	}

	void PreviousPage()
	{
		// Page 1 is the lower bound. On reaching it, the left arrow switches sprite.
		if (currentPage != 1)
		{
			currentPage --;
		}
		if(currentPage  == 1)
		{
			arrowImage[0].sprite = arrowSprite[0];
		}
		arrowImage[1].sprite = arrowSprite[3];
	}

	void OnRightArrowButtonClicked()
	{
		if (currentPage != 4)
		{
			FXSound.Instance.PlayFXSound(null);
		}
		NextPage();
	}

	void NextPage()
	{
		// Page 4 is the upper bound.
		if (currentPage != 4)
		{
			currentPage ++;
		}
		if(currentPage  == 4)
		{
			arrowImage[1].sprite = arrowSprite[2];
		}
		arrowImage[0].sprite = arrowSprite[1];
	}

	public void backButton()
	{
		FXSound.Instance.PlayFXSound(null);
		SceneHandler.Instance.Load(SceneType.ModeSelect);
	}
}

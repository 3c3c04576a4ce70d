/*
 * Moves the cat with a virtual analog stick. Pressing on an object tagged GameController starts
 * input, and while the button is held the velocity points from a fixed screen anchor toward the
 * pointer. Each frame of input also sets the animator's direction index, highlights the matching
 * arrow sprite and eases the stick knob toward the direction. Collisions with goal, fish and
 * coffee objects are forwarded to the scene manager.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	Rigidbody2D r;
	public float moveSpeed;
	public float animationSpeed;
	public GameObject catSprite;
	SpriteRenderer spriteRenderer;
	Animator catAnimator;
	public GameObject ControllerAnalog;
	//input sprites
	[SerializeField] Sprite[] idleSprite;
	public SpriteRenderer[] arrowRenderer;

	int thisDirection;
	GameSceneManager gameManager;

	bool inputed = false;
	RaycastHit hitInfo;
	Ray ray = new Ray(Vector3.zero, Vector3.one);

	void Awake () {
		thisDirection = 0;
		catAnimator = catSprite.gameObject.GetComponent<Animator> ();
		spriteRenderer = catSprite.gameObject.GetComponent<SpriteRenderer> ();
		r = gameObject.GetComponent<Rigidbody2D> ();
	}

	// Use this for initialization
	void Start () {
		gameManager = FindObjectOfType<GameSceneManager> ();

	}


	// Update is called once per frame
	void Update () 
	{
		// While paused, only the animator is updated. A moving body keeps its direction, and the
		// animation speed is left as it was.
		if (GameSceneManager.isPause)
		{
			if (this.r.velocity.magnitude < 0.2f) {
				catAnimator.SetInteger("Direction", -1);
				catAnimator.speed = 0;
			} else {
				catAnimator.SetInteger ("Direction", thisDirection);
			}
			return;
		}

		// Below 0.2 units per second with no held input, direction -1 and zero speed freeze the
		// walk animation.
		if (this.r.velocity.magnitude < 0.2f && !inputed) {
			catAnimator.SetInteger("Direction", -1);
			catAnimator.speed = 0;
		} else {
			catAnimator.SetInteger ("Direction", thisDirection);
			catAnimator.speed = animationSpeed;
		}

		mouseInput();
	}

	void mouseInput() {
		if (!GameSceneManager.isPause)
		{
			if(Input.GetMouseButtonDown(0)) {
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				// Physics.Raycast is the 3D query, so the stick needs a 3D collider to be hit.
				if(Physics.Raycast(ray, out hitInfo)) {
					if(hitInfo.transform.gameObject.tag == "GameController") {
						inputed = true;
					}
				}
			}
			if(inputed && Input.GetMouseButtonUp(0)) {
				inputed = false;
			}
            
			if(inputed && Input.GetMouseButton(0)) {
				foreach(SpriteRenderer thisRenderer in arrowRenderer) {
					if(thisRenderer.color != Color.white) {
						thisRenderer.color = Color.white;
					}
				}
			
				Vector2 touch = Input.mousePosition;
				// The pointer is normalized to 0–1 per axis, and the anchor sits at 0.5 across and
				// 0.2125 up. For example, a pointer at (0.8, 0.2125) gives (0.3, 0), which
				// normalizes to (1, 0) and moves right at moveSpeed.
				touch = new Vector2(touch.x / Screen.width, touch.y / Screen.height);
				Vector2 direction = new Vector2(touch.x - 0.5f, touch.y - 0.2125f);
				direction = direction.normalized;
				r.velocity = direction * moveSpeed;
				// Eases the knob toward 0.85 units along the direction at 3 units per second; on
				// release it returns to centre at 2.
				ControllerAnalog.transform.localPosition = Vector3.MoveTowards(
					new Vector3(ControllerAnalog.transform.localPosition.x, ControllerAnalog.transform.localPosition.y, ControllerAnalog.transform.localPosition.z),
				new Vector3(0.85f * direction.x,0.85f * direction.y, -2f),
					Time.deltaTime * 3);
				// The larger axis picks the index: 0 down, 1 right, 2 up, 3 left, with ties going
				// to the vertical axis. The same index selects from arrowRenderer, which therefore
				// needs four entries in that order.
				thisDirection = Mathf.Abs(direction.x) > Mathf.Abs(direction.y) ? (direction.x > 0 ? 1 : 3) : (direction.y > 0 ? 2 : 0);
				arrowRenderer[thisDirection].color = Color.red;
				
			} else {
				ControllerAnalog.transform.localPosition = Vector3.MoveTowards(
					new Vector3(ControllerAnalog.transform.localPosition.x, ControllerAnalog.transform.localPosition.y, ControllerAnalog.transform.localPosition.z),
				new Vector3(0f,0f, -2f),
					Time.deltaTime * 2);
				foreach(SpriteRenderer thisRenderer in arrowRenderer) {
					if(thisRenderer.color != Color.white) {
						thisRenderer.color = Color.white;
					}
				}
				// With no held stick, the body stops at once and does not glide.
				r.velocity = Vector2.zero;
			}
		}
	}

	void OnCollisionEnter2D (Collision2D col) 
	{
		if (col.gameObject.tag == "Goal")
		{
			gameManager.OnGameWin();
		} else if (col.gameObject.tag == "Fish") {
			Debug.Log("Add 30 seconds to the total timer");
			gameManager.OnEatingFish();
			// Fish and coffee are deactivated after their effect, so each one is consumed once.
			col.gameObject.SetActive(false);
		} else if (col.gameObject.tag == "Coffee") {
			Debug.Log("Remove the darkness for about 15 seconds");
			gameManager.OnDirnkingCoffee();
			col.gameObject.SetActive(false);
		}
	}
}

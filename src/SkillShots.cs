/*
 * This script holds the current skill-shot category and its object groups, and it moves the ball
 * for a challenge using the ball reference from InputManager. Start caches components from the
 * objects named GameManager and Main Camera and sets the static instance. Both move methods
 * therefore depend on Start having run first.
 */
using UnityEngine;

public class SkillShots : MonoBehaviour {
	public enum Category
	{
		none = 0,
		HitTheBar,
		ThroughRings,
		NoSwingStorm,
		DodgeShoot
	}
	public GameObject[] _HittheBar,_PassThroughRings,_NoswingStorm,_DodgeShoot;

	public Category _cateGory = Category.none;

	private GameManager _gameManager;
	private InputManager _inputManager;
	private CameraMovement _cameraMovement;
	private BallHandler _ballHandler;

	public static SkillShots instance;
	private bool isCategory = true;
	// Use this for initialization
	void Start () {
		instance = this;
		_gameManager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		_inputManager = GameObject.Find ("GameManager").GetComponent<InputManager>();
		_cameraMovement = GameObject.Find ("Main Camera").GetComponent<CameraMovement>();
		_ballHandler = GameObject.Find ("GameManager").GetComponent<BallHandler>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGUI(){
	}

	public void ChangeballPosition(){
		GameObject _ball = _inputManager.GetRefOfBall();
		Vector3 _pos = _ball.transform.position;
		// The ball goes to one fixed point, and none of its earlier coordinates are kept.
		_pos.x = -4.0f;
		_pos.y = -18.57f;
		_pos.z = 95.0f;
		_ball.transform.position = _pos;
	}

	public void ChangePosInZone(){
		GameObject _ball = _inputManager.GetRefOfBall();
		Vector3 _pos = _ball.transform.position;
		// Random.Range with int arguments excludes the upper bound, so x becomes a whole number
		// from -10 to 2, and y and z are unchanged.
		_pos.x = Random.Range(-10,3);
		_ball.transform.position = _pos;
		// The camera is pointed at the moved ball, and BallHandler receives the same new position.
		_cameraMovement.ChangeCameraDirection(_ball);
		_ballHandler.SetballPos(_pos);
	}
}

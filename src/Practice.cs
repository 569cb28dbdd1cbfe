/*
 * Holds the practice-mode settings, which are wind strength and direction and the ball's distance
 * from goal. It can also move a held ball to a random spot at that distance. The wind and distance
 * values are static and are reset in Start, which also overwrites the button positions set in the
 * inspector.
 */
using UnityEngine;

public class Practice : MonoBehaviour {
	public  enum WindType
    {   right,
		left
	}

	public static Practice instance;
    private static float midistanceToincrease = 90;
    private static int miWindEffect = 0;
    BallHandler _ballHandler;
	bool ispause;
	public Vector3 windBtnPos;
	public Vector3 distBtnPos;
    public WindType _windType;
	InputManager _inputManager;
	CameraMovement _cameraMovement;
    float mfwindSliderValue = 10f;
    float mfPositionValue = 10f;

	void Start () {
		ispause = true;
		instance = this;
		_inputManager = GameObject.Find ("GameManager").GetComponent<InputManager> ();
		_cameraMovement = GameObject.Find ("Main Camera").GetComponent<CameraMovement> ();
		_ballHandler = GameObject.Find ("GameManager").GetComponent<BallHandler> ();
		miWindEffect = 0;
		midistanceToincrease = 90;
		windBtnPos = new Vector3 (0.056f, 0.225f, 1.5f);
		distBtnPos = new Vector3 (0.94f, 0.225f, 1.5f);
	}
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Strength is signed by direction: right keeps it and left negates it, so 5 becomes -5.
    /// </summary>
    public int GetPracticeWind()
    {
		switch (_windType) {
		case WindType.right:		
			return miWindEffect;
		case WindType.left:
			return -miWindEffect;
		}
		return 0;
    }

    public float GetDistanceToincrease()
    {
        return midistanceToincrease;
    }

    public void ChangePosInZone()
    {
        // Acts only while the ball is held or being rotated. The camera and BallHandler then get
        // the new spot.
        if (_inputManager.GetInputStatus() == InputManager.InputStatus.holdingTheBall || _inputManager.GetInputStatus() == InputManager.InputStatus.rotationInput)
        {
            GameObject ballReff = _inputManager.GetRefOfBall();
            Vector3 posBall = ballReff.transform.position;
            // Integer Random.Range excludes its max, so x lies in -24..19 and z lies from the
            // distance -5 to +4.
            posBall.x = Random.Range(-24, 20);
            posBall.z = midistanceToincrease + Random.Range(-5,5);
            ballReff.transform.position = posBall;
            _cameraMovement.ChangeCameraDirection(ballReff);
            _ballHandler.SetballPos(posBall);
        }
    }

	public void ChangeWindType(WindType windtype)
	{
		switch (windtype) {
		case WindType.left : 
		   _windType = WindType.left;
		   break;
		case WindType.right:
		   _windType = WindType.right;
		   break;
		}
	}
	public void SetPauseCondition(bool x)
	{
		ispause = x;
	}

    public void setWindEffect(int x)
    {
    miWindEffect = x;
    }

    public void Setdistance(int x)
    {
		// Stored as 90 - x and read back by GetDistance as 115 - stored. Setdistance(10) stores
		// 80, and GetDistance then returns 35.
		midistanceToincrease = 90 -x ;
    }

	public int GetDistance(){
		return 115 - (int)midistanceToincrease;
	}
}

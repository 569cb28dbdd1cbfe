/*
 * Moves the player plane and fires its shots. Each frame, FireAutomatically spawns shots at a rate
 * set by fireRate, in a pattern set by weaponLevel, which IncreaseWeaponLevel raises up to 3. On
 * Android and iOS, MovePlane drags the plane with a single touch and pauses or resumes the game
 * through GameController. On other platforms it moves the plane with axis input and velocity. Both
 * paths clamp the plane into boundary on x and z and tilt it around z by its sideways motion.
 */
using UnityEngine;

[System.Serializable]
public class Done_Boundary
{
	public float xMin, xMax, zMin, zMax;
}

public class PlayerController : MonoBehaviour
{
	public float speed;
    public float tilt;
	public Done_Boundary boundary;

    /// <summary>
    /// Ranges from 1 to 3; GameController raises it at the 100th and 400th kill.
    /// </summary>
    private int weaponLevel = 1;

    public GameObject shot;
	public Transform shotSpawn;
	public float fireRate;

	/// <summary>
	/// Time.time of the next allowed volley. Time.time is scaled time, so nothing fires while the
	/// game is stopped.
	/// </summary>
	private float nextFire;

	/// <summary>
	/// Touch position minus plane position at the start of a touch, in world units, so a drag moves
	/// the plane without snapping it under the finger.
	/// </summary>
	float startingOffsetX;
    float startingOffsetY;

    float moveHorizontal;

    public AudioClip weaponUpgradeSound;

    // Update is called once per frame
    void Update ()
	{
        FireAutomatically();
        MovePlane();
    }

    private void FireAutomatically()
    {
        // Example: a fireRate of 0.25 allows about four volleys a second, and each volley plays
        // the AudioSource once.
        if (Time.time > nextFire)
        {
            nextFire = Time.time + fireRate;

            switch (weaponLevel)
            {
                // Level 3 fires three shots, the centre one plus one 0.5 to each side; level 2
                // fires two, at plus and minus 0.2; any other level fires one.
                case 3:
                    //Double Upgrade
                    Vector3 shotSpawnLeftVector3 = shotSpawn.position;
                    shotSpawnLeftVector3.x = shotSpawnLeftVector3.x - (0.5f);
                    Instantiate(shot, shotSpawnLeftVector3, shotSpawn.rotation);

                    Vector3 shotSpawnRightVector3 = shotSpawn.position;
                    shotSpawnRightVector3.x = shotSpawnRightVector3.x + (0.5f);
                    Instantiate(shot, shotSpawnRightVector3, shotSpawn.rotation);

                    Instantiate(shot, shotSpawn.position, shotSpawn.rotation);
                    break;

                case 2:
                    //Upgrade 1                    
                    shotSpawnLeftVector3 = shotSpawn.position;
                    shotSpawnLeftVector3.x = shotSpawnLeftVector3.x - 0.2f;
                    Instantiate(shot, shotSpawnLeftVector3, shotSpawn.rotation);

                    shotSpawnRightVector3 = shotSpawn.position;
                    shotSpawnRightVector3.x = shotSpawnRightVector3.x + 0.2f;
                    Instantiate(shot, shotSpawnRightVector3, shotSpawn.rotation);
                    break;

                case 1:                    
                default:
                    Instantiate(shot, shotSpawn.position, shotSpawn.rotation);
                    break;
            }

            GetComponent<AudioSource>().Play();

        }
    }

    private void MovePlane()
    {

        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer)
        {            
            // Exactly one touch resumes play; zero touches or several touches pause it.
            if (Input.touchCount == 1) //Handling Touches
            {
                GameController.GetInstance().ResumeGame();
                moveHorizontal = 0;
                //If it's the start of the touch, set the start offset
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    startingOffsetX = GetXOffset();
                    startingOffsetY = GetYOffset();
                }
                //Otherwise calculate difference between current touch position and starting position
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    moveHorizontal = Input.GetAxis("Mouse X");
                    //Offset the player's current position by the calculated offset
                    GetComponent<Rigidbody>().position = new Vector3(GetXTouchWorldCoordinates() - startingOffsetX, 0, GetYTouchWorldCoordinates() - startingOffsetY);
                    //Make sure to clamp it in case they move to far to the sides
                    GetComponent<Rigidbody>().position = new Vector3
                    (
                        Mathf.Clamp(GetComponent<Rigidbody>().position.x, boundary.xMin, boundary.xMax),
                        0.0f,
                        Mathf.Clamp(GetComponent<Rigidbody>().position.z, boundary.zMin, boundary.zMax)
                    );
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    startingOffsetX = 0;
                    startingOffsetY = 0;
                    moveHorizontal = 0;
                }
                //This is used later to create a tilting effect
                GetComponent<Rigidbody>().rotation = Quaternion.Euler(0.0f, 0.0f, moveHorizontal * speed * -tilt);
            }
            else
            {
                GameController.GetInstance().PauseGame();
            }

        }
        else
        {
            Vector3 movement = new Vector3(Input.GetAxis("Horizontal"), 0.0f, Input.GetAxis("Vertical"));
            // Velocity moves the body, while the position clamp keeps it inside boundary and pins
            // y at 0.
            GetComponent<Rigidbody>().velocity = movement * speed;
            GetComponent<Rigidbody>().position = new Vector3
            (
                Mathf.Clamp(GetComponent<Rigidbody>().position.x, boundary.xMin, boundary.xMax),
                0.0f,
                Mathf.Clamp(GetComponent<Rigidbody>().position.z, boundary.zMin, boundary.zMax)
            );

            GetComponent<Rigidbody>().rotation = Quaternion.Euler(0.0f, 0.0f, movement.x * speed * -tilt);
        }
    }

    public void IncreaseWeaponLevel()
    {
        // Capped at 3, so later calls only play the sound.
        weaponLevel = Mathf.Clamp(weaponLevel + 1, 1, 3);
        AudioSource.PlayClipAtPoint(weaponUpgradeSound, Camera.main.transform.position);        
    }

    float GetXOffset()
    {
        float playerPosX = gameObject.transform.position.x;
        float touchWorldCoordinatesX = GetXTouchWorldCoordinates();
        return touchWorldCoordinatesX - playerPosX;
    }
    float GetYOffset()
    {
        float playerPosY = gameObject.transform.position.z;
        float touchWorldCoordinatesY = GetYTouchWorldCoordinates();
        return touchWorldCoordinatesY - playerPosY;
    }

    /// <summary>
    /// Maps pixels to world units with the screen centre at 0. Example: a width of 1080 gives 90
    /// pixels per unit, so pixel 540 maps to 0 and pixel 1080 maps to 6. With no touch it returns
    /// 0.
    /// </summary>
    float GetXTouchWorldCoordinates()
    {
        if (Input.touchCount == 0)
            return 0;
        else
            return (Input.GetTouch(0).position.x - (6 * GameController.screenToWorldRatioX)) / GameController.screenToWorldRatioX;
    }

    /// <summary>
    /// Same mapping vertically, with 4 units below the origin. Example: a height of 1920 gives 120
    /// pixels per unit, so pixel 0 maps to -4 and pixel 1920 maps to 12.
    /// </summary>
    float GetYTouchWorldCoordinates()
    {
        if (Input.touchCount == 0)
            return 0;
        else
            return (Input.GetTouch(0).position.y - (4 * GameController.screenToWorldRatioY)) / GameController.screenToWorldRatioY;
    }

}

/*
 * Sets the rigidbody's velocity once, at Start. Objects that are not enemy bullets move along
 * their forward axis, or along +z with a random sideways drift. Enemy bullets aim at the
 * Player-tagged object and destroy themselves if there is none.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
	public float speed;
    public bool diagonalDirection;

    [Range(0,1)]
    public float diagonalIndex;

    public bool isEnemyBullet;

    void Start ()
	{
        if (!isEnemyBullet)
        {
            if (diagonalDirection)
            {
                // random x between -diagonalIndex and diagonalIndex
                float randomX = Random.Range(-diagonalIndex, diagonalIndex);

                // Example: diagonalIndex 0.5 and speed 4 give x between -2 and 2 and z of 4.
                GetComponent<Rigidbody>().velocity = new Vector3(randomX, 0.0f, 1.0f) * speed;
            }
            else
            {
                GetComponent<Rigidbody>().velocity = transform.forward * speed;
            }
        }
        else
        {
            GameObject towards = GameObject.FindGameObjectWithTag("Player");

            if (towards == null)
            {
                Destroy(gameObject);
                return;
            }

            float diffX = towards.transform.position.x - gameObject.transform.position.x;
            float diffZ = towards.transform.position.z - gameObject.transform.position.z;

            // Atan of dx/dz gives the heading; velocity is negated so the shot travels toward
            // negative z.
            float angle = Mathf.Atan(diffX / diffZ);

            float velX = -Mathf.Sin(angle) * speed;
            float velZ = -Mathf.Cos(angle) * speed;

            GetComponent<Rigidbody>().velocity = new Vector3(velX, 0.0f, velZ);

            GetComponent<Rigidbody>().rotation = Quaternion.Euler(new Vector3(0.0f, Mathf.Rad2Deg * angle, 0.0f)); 
        }
	}
}

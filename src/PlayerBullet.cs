/*
 * On trigger contact with a Boss-tagged collider, it calls DecreaseHP on that collider's
 * BossController, spawns the explosion and removes itself; other contacts are ignored.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour {

    public GameObject explosion;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Boss")
        {
            other.gameObject.GetComponent<BossController>().DecreaseHP();

            Instantiate(explosion, transform.position, transform.rotation);
           
            Destroy(gameObject);
            return;
        }
       
    }

}

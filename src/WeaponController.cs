/*
 * Fires shot prefabs from shotSpawn. The player's weapon repeats Fire every fireRate after delay.
 * A plain enemy fires one three-shot burst at Start, and a boss repeats bursts, which BossUpgrade
 * replaces with longer ones. Each shot plays the AudioSource.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
	public GameObject shot;
	public Transform shotSpawn;
	public float fireRate;
	public float delay;

    public bool isEnemy;
    public bool isBoss;

    void Start()
    {        
        if (isEnemy)
        {
            if (isBoss)
            {
                // Skips scheduling if any Invoke is already pending on this component.
                if (!IsInvoking())
                {
                    InvokeRepeating("ChainFire", delay, fireRate);
                }

            }
            else
            {            
                ChainFire();
            }
        }
        else
        {
            InvokeRepeating("Fire", delay, fireRate);            
        }                
    }

    void Fire()
    {        
        Instantiate(shot, shotSpawn.position, shotSpawn.rotation);        
        GetComponent<AudioSource>().Play();        
    }

    /// <summary>
    /// Fires at 0, 0.15 and 0.3 s; the upgrades keep the 0.15 s spacing and raise the burst to five
    /// and seven shots.
    /// </summary>
    void ChainFire()
    {
        Fire();
        Invoke("Fire", 0.15f);
        Invoke("Fire", 0.3f);
    }

    void ChainFireUpgrade1()
    {
        Fire();
        Invoke("Fire", 0.15f);
        Invoke("Fire", 0.3f);
        Invoke("Fire", 0.45f);
        Invoke("Fire", 0.6f);
    }

    void ChainFireUpgrade2()
    {
        Fire();
        Invoke("Fire", 0.15f);
        Invoke("Fire", 0.3f);
        Invoke("Fire", 0.45f);
        Invoke("Fire", 0.6f);
        Invoke("Fire", 0.75f);
        Invoke("Fire", 0.9f);
    }
    public void BossUpgrade(int level) {

        if (isBoss)
        {
            if (level == 1)
            {
                CancelInvoke("ChainFire");
                InvokeRepeating("ChainFireUpgrade1", delay, fireRate);
            }
            else if (level == 2)
            {
                // Level 2 cancels only ChainFireUpgrade1, so a ChainFire repetition that is still
                // running continues alongside the new one.
                CancelInvoke("ChainFireUpgrade1");
                InvokeRepeating("ChainFireUpgrade2", delay, fireRate);
            }
        }
    }
    
}

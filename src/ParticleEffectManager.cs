/*
 * Spawns particle prefabs for game events: GenerateParticle picks a prefab by effect type and
 * places it at or near the given point. Start stores the static instance and the InputManager,
 * which the bar-hit effect needs for the camera. Power-up effects depend on SuddenDeath.instance
 * being set.
 */
using UnityEngine;

public class ParticleEffectManager : MonoBehaviour {

	public GameObject poleLeftCollider;
	public GameObject poleRightCollider;
	public static ParticleEffectManager instance;
	InputManager _inputManager;
	public GameObject[] celeBrationParticle;
	public GameObject goalParticle;
	public GameObject poleLeftParticle;
	public GameObject poleRightParticle;
    public GameObject waveParticle;
	public GameObject barhittingparticle;
    public GameObject[] powerUpparticle;
	public Vector3 localPos;
    public Vector3 localScale;
	// Use this for initialization
	void Start () {
		instance = this;
		_inputManager = GameObject.Find ("GameManager").GetComponent<InputManager> ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void GenerateParticle(ParticleEffectType particleType,Vector3 generationPoint)
	{  
		switch(particleType)
		{
		// Each of the two celebration prefabs is spawned twice at its own stored position, so the
		// array needs at least two entries.
		case ParticleEffectType.celebration :
			Instantiate(celeBrationParticle[0]);
			Instantiate(celeBrationParticle[1]);
			Instantiate(celeBrationParticle[0]);
			Instantiate(celeBrationParticle[1]);
            break;
		case ParticleEffectType.Goal :
			Instantiate (goalParticle, generationPoint, goalParticle.transform.rotation);
            break;
		case ParticleEffectType.PoleHittingLeft :
			// Pole effects take x and z from the hit point and their height from the prefab. They
			// are parented to the pole's collider so they move with it.
			Vector3 generationPointLeft = new Vector3(generationPoint.x,poleLeftParticle.transform.position.y,generationPoint.z);
			GameObject go = Instantiate (poleLeftParticle, generationPointLeft, poleLeftParticle.transform.rotation);
			go.transform.parent = poleLeftCollider.transform;
            break;
		case ParticleEffectType.PoleHittingRight :
			Vector3 generationPointRight = new Vector3(generationPoint.x,poleRightParticle.transform.position.y,generationPoint.z);
			GameObject g = Instantiate (poleRightParticle, generationPointRight, poleRightParticle.transform.rotation);
			g.transform.parent = poleRightCollider.transform;
            break;
        case ParticleEffectType.waveParticle:
            Instantiate(waveParticle, generationPoint, waveParticle.transform.rotation);
            break;
        case ParticleEffectType.powerUpParticle:
            // The height is fixed whatever point is given. The power type picks prefab 0, 1 or 2
            // for x2, x3 or x4, so the array needs three entries, and any other type spawns
            // nothing.
            generationPoint.y = -18.53f;
            {
		    switch (SuddenDeath.instance.GetPowerType())
		    {
		        case SuddenDeath.PowerType.x2:
                    Instantiate(powerUpparticle[0], generationPoint, powerUpparticle[0].transform.rotation);
                break;
		        case SuddenDeath.PowerType.x3:
                    Instantiate(powerUpparticle[1], generationPoint, powerUpparticle[1].transform.rotation);
                break;
		        case SuddenDeath.PowerType.x4:
                    Instantiate(powerUpparticle[2], generationPoint, powerUpparticle[2].transform.rotation);
                break;
	        }    
            }
        break;
		case ParticleEffectType.barHittingEffect :
			print("barhitting");
			Vector3 tempVect = _inputManager.GetCameraref().transform.position;
			Vector3 dir = _inputManager.GetCameraref().transform.forward;

			// The given point is ignored: the effect goes 5 units ahead of the camera along its
			// forward vector and then 2 up. A camera at (0,1,0) facing (0,0,1) gives (0,3,5).
			tempVect = tempVect + (5 * dir);

			tempVect.y += 2;

			Instantiate(barhittingparticle, tempVect, barhittingparticle.transform.rotation);
		break;
		}	  
	}
}

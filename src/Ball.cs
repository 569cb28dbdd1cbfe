/*
 * Carries a serialized BallProperty so each ball holds its power-up type.
 */
using UnityEngine;

public class Ball: MonoBehaviour {
   
   public BallProperty _ballProperty;

   void Start () {
		
   }
	
   	void Update () {
		
	}
}

/*
 * Destroys its object time seconds after Start, and when isAlpha is set also lowers the material's
 * alpha by Time.deltaTime each frame, so an alpha of 1 reaches 0 in about a second. instance holds
 * whichever object ran Awake last.
 */
using UnityEngine;
using System.Collections;

public class AutoDestruct : MonoBehaviour {

    public static AutoDestruct instance = null;
    public float time;
    public bool isAlpha = false;
	// Use this for initialization

	void Awake(){
		instance = this;
	}
	void Start () {
        StartCoroutine(AutoDestroy());

    }

    IEnumerator AutoDestroy()
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update () {
	if(isAlpha)
	   {
        Color _color = GetComponent<Renderer>().material.color;
        _color.a -= Time.deltaTime;
        GetComponent<Renderer>().material.color = _color;
      }
}

    public void SetColor(float r, float g, float b, float a)
    {   
     Color _color = new Color(r,g,b,a);   
     // Sets the shader's tint property, not the material color that the fade lowers.
     GetComponent<Renderer>().material.SetColor("_TintColor", _color);  
    }
}

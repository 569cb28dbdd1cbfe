/*
 * The given instruction string is copied into the assigned GUIText.
 */
using UnityEngine;
public class SetChallengeText : MonoBehaviour {
	public GUIText _instructionGUIText;
	// Use this for initialization
	void Start () {
	}

	public void SetText(string msInstruction){
		_instructionGUIText.text = msInstruction;
	}
}

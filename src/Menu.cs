/*
 * Lists the four UI pages that GameController can show.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

    public enum Type { MAIN, GAME_OVER, BRIEF_WELCOME, IN_GAME}

}

/*
 * A clickable item that adds nothing to the click forwarding it inherits.
 */
using UnityEngine;

public class GUIItemButton : GUIItem {
}

// Statics that live across scene loads.
public class MSportsConstants {

	public static int
	_MSportsMenuLoadCount = 0;

	public static bool
	_AdsLoaded = false;

	public static bool
	_GUILoad = false;
}

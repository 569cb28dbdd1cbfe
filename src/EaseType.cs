/// <summary>
/// Easing kinds; its one value is what CEaseElastic's setup takes.
/// </summary>
public enum EaseType
{
	EaseInOut
}

/// <summary>
/// Power-up kinds; none, with value 0, is the only member.
/// </summary>
public enum PowerUpType
{
	none
}

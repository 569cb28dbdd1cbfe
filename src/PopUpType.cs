/// <summary>
/// Lists the pop-up kinds, numbered 0 to 9 in declared order.
/// </summary>
public enum PopUpType
{
	great,
	good,
	notenoughCoins,
	awesome,
	go,
	scoreincreaser,
	multiplierIncreaser,
	timeIncreaser,
	levelup,
	roundUp
}

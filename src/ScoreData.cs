/// <summary>
/// One user's id paired with a score, used to sort users by score.
/// </summary>
public class ScoreData {
	public string _ScoreUserId;
	public int _Score;
}

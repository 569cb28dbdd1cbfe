/// <summary>
/// A user's id, name, picture link, score and rank, as passed to result callbacks.
/// </summary>
public class UserData {
	public string _UserId;
	public string _UserName;
	public string _UserImageURL;
	public int _UserScore;
	public int _UserRank;
}

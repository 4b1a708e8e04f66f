/// <summary>
/// One row of a ranking as the server sends it.
/// </summary>
public class RankingData
{
	public int rank;
	public string name = string.Empty;
	public string score = string.Empty;
	public string track_record = string.Empty;
}

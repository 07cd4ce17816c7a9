// Model - contains our game entities(e.g. Player) 
public class Player
{

	public Player ()
	{

	}

	public string username { get; set; }
	public string sfs_ID { get; set; }
	public string room_ID { get; set; }

	/// <summary>
	/// Returns the three fields separated by single spaces, for example "bob 12 3".
	/// </summary>
	public override string ToString ()
	{
		return string.Format ("{0} {1} {2}", this.username, this.sfs_ID, this.room_ID);
	}

}

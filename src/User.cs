/// <summary>
/// Plain data record for a player's name, id, score and creation date, with empty and full
/// constructors.
/// </summary>
public class User
{
    public string name;
    public string id;
    public long score;
    public string created_date;

    public User()
    {

    }

    public User(string name, string id, long score, string created_date)
    {
        this.name = name;
        this.id = id;
        this.score = score;
        this.created_date = created_date;
    }
}

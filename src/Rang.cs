/// <summary>
/// One entry of the rank list ("rang lista"). The score is kept as text, as the database holds it.
/// </summary>
public class Rang {
    public string Nickname { get; set; }
    public string Score { get; set; }

    public Rang(string nickname, string score) {
        this.Nickname = nickname;
        this.Score = score;
    }
}

/// <summary>
/// A report's type, text, a user id and one extra id, all set once by the constructor.
/// </summary>
public class Report
{
    public ReportType type;
    public string content;
    public ulong userId;
    public ulong extra;

    public Report(ReportType type, string content, ulong userId, ulong extra)
    {
        this.type = type;
        this.content = content;
        this.userId = userId;
        this.extra = extra;
    }
}

/// <summary>
/// Formats seconds as zero-padded mm:ss, for example 125 gives 02:05. Minutes are not capped, so
/// 6000 gives 100:00.
/// </summary>
public class MessageFormatter {

    public static string FormatLevelTime(int seconds)
    {
        int minutes = seconds / 60;
        int remainSeconds = seconds % 60;
        string min = string.Empty;
        string sec = string.Empty;
        if (minutes < 10)
        {
            min = "0" + minutes;
        }
        else
        {
            min = "" + minutes;
        }

        if (remainSeconds < 10)
        {
            sec = "0" + remainSeconds;
        }
        else
        {
            sec = "" + remainSeconds;
        }
        return min + ":" + sec;
    }
}

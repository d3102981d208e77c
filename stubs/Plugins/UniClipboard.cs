// Stand-in for the UniClipboard plug-in: a clipboard that keeps the text it is given.
public static class UniClipboard
{
    static string text = string.Empty;

    public static void SetText(string str)
    {
        text = str;
    }

    public static string GetText()
    {
        return text;
    }
}

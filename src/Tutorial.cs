public class Tutorial
{
    public string tutID;
    public string tutName;
}

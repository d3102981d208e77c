// The host's part (stands in for the Unity player): registers the scenes, loads Bootstrap, runs frames.
public static class Program
{
    public static void Main()
    {
    }
}

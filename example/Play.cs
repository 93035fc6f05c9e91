// The start: plays the host's part (the Unity player) for one scene of the game.
public static class Play
{
    public static void Main(string[] args)
    {
    }
}

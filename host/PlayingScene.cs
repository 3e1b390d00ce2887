namespace ArcheryHost
{
    // PlayingScene's objects (written with the stage step).
    public static class PlayingScene
    {
        public static void Build() { }

        public static string Describe() { return ""; }
    }
}

namespace Multiplayer
{
    public static class Users
    {
        public static int ScoreRealUser;
    }
}

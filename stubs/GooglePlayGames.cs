// Stand-in for the Play Games sign-in plug-in (not its code): the service is not rebuilt, so
// activation does nothing and sign-in through Social fails.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate() { }
    }
}

namespace GooglePlayGames.BasicApi
{
    internal class Placeholder { }
}

// A stand-in for the Play Games plugin's clients (and sign-in service): the types alone, as no member is called.
namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient { }
	public class DummyClient : IPlayGamesClient { }
}

namespace GooglePlayGames.Android
{
	public class AndroidClient : BasicApi.IPlayGamesClient { }
}

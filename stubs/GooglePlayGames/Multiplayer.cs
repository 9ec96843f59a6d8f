// Stand-in for the Google Play Games plug-in's multiplayer types: empty, as nothing calls a member.
namespace GooglePlayGames.BasicApi.Multiplayer {
	public class Invitation {}
	public class TurnBasedMatch {}
}

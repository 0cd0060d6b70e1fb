// Stand-in for the Play Games sign-in plug-in (GooglePlayGames). It is not that plug-in: activating it
// lets the stand-in's Social.localUser sign in.
namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static void Activate(){
			UnityEngine.Social.activated = true;
		}
	}
}

// Stand-in for the Google Play Games plugin's PlayGamesPlatform: the platform is there, but no one is ever signed in.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform sInstance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (sInstance == null) sInstance = new PlayGamesPlatform();
				return sInstance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		// Sign-in is never granted here.
		public bool IsAuthenticated()
		{
			return false;
		}

		public void SignOut()
		{
		}
	}
}

// Stand-in for ManagedSteam: the Steam client; nobody is signed in, so it never starts and Instance stays null.
namespace ManagedSteam
{
	public class Steam
	{
		public static Steam Instance
		{
			get { return null; }
		}

		public IMatchmaking Matchmaking
		{
			get { return null; }
		}

		public IUser User
		{
			get { return null; }
		}
	}
}

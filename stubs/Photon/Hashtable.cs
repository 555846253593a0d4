// Stand-in for Photon PUN: ExitGames.Client.Photon.Hashtable (also makes namespace ExitGames.Client)
namespace ExitGames.Client.Photon
{
	public class Hashtable : System.Collections.Hashtable
	{
	}
}

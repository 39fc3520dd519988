// Stand-in for TnkAd's Plugin: the ad service is not rebuilt; applicationStarted does nothing.
namespace TnkAd
{
	public class Plugin
	{
		public static readonly Plugin Instance = new Plugin();

		public void applicationStarted()
		{
		}
	}
}

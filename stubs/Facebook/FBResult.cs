// Stand-in for the Facebook SDK's Facebook.FBResult: the (empty) answer Login passes back.
namespace Facebook
{
	public class FBResult
	{
	}
}

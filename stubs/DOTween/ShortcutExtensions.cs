// Stand-in for DOTween's ShortcutExtensions: the Transform shortcuts src uses.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			Vector3 start = target.localScale;
			return new Tweener(target, duration, () => target.localScale = start);
		}
	}
}

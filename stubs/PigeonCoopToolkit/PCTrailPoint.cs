// Stand-in for PigeonCoopToolkit's PCTrailPoint: a trail point's position and its per-frame update.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class PCTrailPoint
	{
		public Vector3 Position;

		public virtual void Update(float deltaTime)
		{
		}
	}
}

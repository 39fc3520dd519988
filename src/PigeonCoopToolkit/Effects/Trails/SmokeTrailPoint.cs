using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails {
	public class SmokeTrailPoint : PCTrailPoint {


		public Vector3 RandomVec = new Vector3();

		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
			// Drift is added after the base update, moving the point by RandomVec units per
			// second.
			Position+=RandomVec*deltaTime;
		}
	}
}

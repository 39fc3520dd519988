// Stand-in for UnityEngine's NavMesh, NavMeshHit, NavMeshAgent and NavMeshObstacle: the ground counts as walkable everywhere; agents keep their settings.
namespace UnityEngine
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // No navmesh is baked here; every point is taken as walkable ground, so it is its own nearest point.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
        public int avoidancePriority { get; set; } = 50;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool autoBraking { get; set; } = true;

        // Agents do not move on their own here, so stopping changes nothing.
        public void Stop() { }
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}

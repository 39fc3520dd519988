// Stand-in for UnityEngine's small enums: RuntimePlatform, PrimitiveType, ThreadPriority, AnimationCullingType, ObstacleAvoidanceType.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum PrimitiveType
    {
        Sphere = 0,
    }

    public enum ThreadPriority
    {
        High = 4,
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
    }

    public enum ObstacleAvoidanceType
    {
        LowQualityObstacleAvoidance = 1,
    }
}

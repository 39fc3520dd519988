// Stand-in for UnityEngine's Camera and Light: view and light settings, kept as set; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        // The ray from the camera through a point of the Screen, for a perspective view of fieldOfView (vertical).
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 view = new Vector3((position.x / Screen.width * 2f - 1f) * tan * Screen.width / Screen.height, (position.y / Screen.height * 2f - 1f) * tan, 1f);
            return new Ray(transform.position, transform.rotation * view);
        }

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}

// Stand-in for UnityEngine's old component shortcuts (animation, renderer, collider) and GameObject.CreatePrimitive.
namespace UnityEngine
{
    public partial class Component
    {
        public Animation animation { get { return go.GetComponent<Animation>(); } }
        public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
        public Collider collider { get { return go.GetComponent<Collider>(); } }
    }

    public sealed partial class GameObject
    {
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Only a MeshRenderer is added here; Unity's primitive also gets a MeshFilter and a
            // collider.
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }
}

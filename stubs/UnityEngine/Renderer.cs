// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer and ParticleSystem: nothing is drawn; each renderer holds its own materials.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        int matsOwnerId;

        public bool enabled { get; set; } = true;

        // Each renderer works on its own copies of the materials, made on first use (also for a copy made by Instantiate).
        public Material[] materials
        {
            get
            {
                if (matsOwnerId != GetInstanceID())
                {
                    mats = System.Array.ConvertAll(mats, m => m == null ? null : new Material(m));
                    matsOwnerId = GetInstanceID();
                }
                return mats;
            }
            set { mats = value; matsOwnerId = GetInstanceID(); }
        }

        public Material material
        {
            get => materials.Length > 0 ? materials[0] : null;
            set { if (materials.Length > 0) mats[0] = value; else mats = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
    }
}

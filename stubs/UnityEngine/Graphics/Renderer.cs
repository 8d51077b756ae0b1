// Stand-in for Unity's UnityEngine.Renderer. As in Unity, reading material/materials first turns the
// shared materials into copies owned by this renderer; sharedMaterial(s) give the shared ones.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] _materials = new Material[0];

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { _materials = new[] { value }; }
        }

        public Material material
        {
            get { MakeOwnCopies(); return sharedMaterial; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get { MakeOwnCopies(); return (Material[])_materials.Clone(); }
        }

        void MakeOwnCopies()
        {
            for (int i = 0; i < _materials.Length; i++)
            {
                Material m = _materials[i];
                if (m != null && m.owner != this)
                    _materials[i] = new Material(m) { name = m.name + " (Instance)", owner = this };
            }
        }
    }
}

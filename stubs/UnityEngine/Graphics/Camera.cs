// Stand-in for Unity's UnityEngine.Camera. The renderer is a plain stand-in: Render() fills the
// target texture with the background colour and draws nothing else.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                        return camera;
                }
                return null;
            }
        }

        public void Render()
        {
            if (targetTexture != null)
                targetTexture.Fill(backgroundColor);
        }
    }
}

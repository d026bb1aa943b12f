// Stand-in for Unity's Camera and Screen (UnityEngine is not on this machine): orthographic, draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.Live())
                    if (c is Camera cam && cam.enabled && c.go.tag == "MainCamera" && c.go.activeInHierarchy)
                        return cam;
                return null;
            }
        }

        float width => targetTexture != null ? targetTexture.width : Screen.width;
        float height => targetTexture != null ? targetTexture.height : Screen.height;

        public float aspect => width / height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // Ignores the camera's rotation and projection, both of which Unity applies.
            return new Vector3(c.x + (p.x / width - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (p.y / height - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }

        /// <summary>
        /// Draws nothing; Unity renders the camera.
        /// </summary>
        public void Render()
        {
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }
}

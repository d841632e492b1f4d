// Stand-in for the Unity engine's Camera: an orthographic camera over a fixed screen size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 1;
        /// <summary>
        /// The screen size is fixed at 1280 by 720 here, unlike Unity, where it follows the game
        /// view.
        /// </summary>
        public int pixelWidth = 1280;
        public int pixelHeight = 720;

        // The camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in Engine.Objects())
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && gameObject.tag == "MainCamera") return camera;
                }
                return null;
            }
        }

        private float HalfWidth
        {
            get { return orthographicSize * pixelWidth / pixelHeight; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / (2 * HalfWidth) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * 2 * HalfWidth, (position.y - 0.5f) * 2 * orthographicSize, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }
    }
}

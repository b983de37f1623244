// Stand-in for UnityEngine.Camera and Screen: a 1080x1920 portrait screen seen by orthographic cameras.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    // Only the orthographic projection is modelled: the camera looks along +z, unrotated.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;    // half the visible height in world units
        public bool orthographic = true;

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.s_Components)
                {
                    if (c is Camera cam && cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        // Screen pixels (origin bottom left) to world; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                c.y + (position.y - Screen.height / 2f) * unitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - c.x) * pixelsPerUnit,
                Screen.height / 2f + (position.y - c.y) * pixelsPerUnit, position.z - c.z);
        }
    }
}

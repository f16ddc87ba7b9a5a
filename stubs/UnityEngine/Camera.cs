// Stand-in for UnityEngine.Camera (Unity rendering, not available here): an orthographic camera looking along
// its transform's forward (+z unrotated); orthographicSize is half the view height in world units; rect is
// the viewport part of the screen it draws to. Points convert between world, viewport and screen
// (pixels, bottom-up) with z the distance along the view direction.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
                {
                    var c = (Camera)o;
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        Rect PixelRect
        {
            get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
        }

        public float aspect
        {
            get { Rect p = PixelRect; return p.height > 0f ? p.width / p.height : 1f; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Quaternion q = transform.rotation;
            Vector3 d = position - transform.position;
            float h = 2f * orthographicSize, w = h * aspect;
            return new Vector3(Vector3.Dot(d, q * Vector3.right) / w + 0.5f, Vector3.Dot(d, q * Vector3.up) / h + 0.5f, Vector3.Dot(d, q * Vector3.forward));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Quaternion q = transform.rotation;
            float h = 2f * orthographicSize, w = h * aspect;
            return transform.position + q * Vector3.right * ((position.x - 0.5f) * w) + q * Vector3.up * ((position.y - 0.5f) * h) + q * Vector3.forward * position.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = PixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = PixelRect;
            return ViewportToWorldPoint(new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z));
        }
    }
}

// Stand-in for the Unity engine: Camera. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = position.x / Screen.width * 2f - 1f;
            float y = position.y / Screen.height * 2f - 1f;
            Quaternion rotation = this.transform.rotation;
            if (this.orthographic)
            {
                Vector3 offset = new Vector3(x * this.orthographicSize * this.aspect, y * this.orthographicSize, 0f);
                return new Ray(this.transform.position + rotation * offset, rotation * Vector3.forward);
            }
            // The perspective ray starts at the camera position, whereas Unity's ray starts on the
            // near clip plane.
            float tan = Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Ray(this.transform.position, rotation * new Vector3(x * tan * this.aspect, y * tan, 1f));
        }
    }
}

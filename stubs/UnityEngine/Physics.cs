// Stand-in for the Unity engine: Physics and Physics2D queries against collider bounds. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                float near;
                // Rays are tested against each collider's axis-aligned bounds, not its shape, so a
                // sphere or rotated box is hit where Unity would miss it.
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0
                    || !collider.bounds.IntersectRay(ray, out near) || near < 0f || near > maxDistance || (found && near >= hitInfo.distance))
                {
                    continue;
                }
                hitInfo = new RaycastHit { collider = collider, point = ray.GetPoint(near), distance = near };
                found = true;
            }
            return found;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D GetRayIntersection(Ray ray, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                Bounds b = collider.bounds;
                float t = (b.center.z - ray.origin.z) / ray.direction.z;
                Vector3 p = ray.GetPoint(t);
                if (!collider.enabled || (DefaultRaycastLayers & (1 << collider.gameObject.layer)) == 0 || ray.direction.z == 0f
                    || t < 0f || t > distance || (hit.collider != null && t >= hit.distance)
                    || p.x < b.min.x || p.x > b.max.x || p.y < b.min.y || p.y > b.max.y)
                {
                    continue;
                }
                hit = new RaycastHit2D { collider = collider, point = p, distance = t };
            }
            return hit;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                Bounds b = collider.bounds;
                // Distance is measured to the collider's bounding box, not its shape; Unity tests
                // the actual collider shape.
                Vector2 closest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0 && (closest - point).sqrMagnitude <= radius * radius)
                {
                    return collider;
                }
            }
            return null;
        }
    }
}

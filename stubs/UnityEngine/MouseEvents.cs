// Stand-in for the Unity engine: the mouse messages. Each frame the ray from the main camera through the mouse
// position picks the first collider, as Unity does: its GameObject gets OnMouseDown when the left mouse button goes
// down; when the collider under the mouse changes, the one left gets OnMouseExit and the new one OnMouseEnter; the
// one under the mouse gets OnMouseOver each frame.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class MouseEvents
    {
        static GameObject over;

#pragma warning disable CA2255 // a module initializer in a library is what registers the hook
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            Engine.FrameHooks += Step;
        }

        static void Step()
        {
            GameObject hit = UnderMouse();
            if (hit != null && Input.GetMouseButtonDown(0)) hit.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            if (hit != over)
            {
                if (over != null) over.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
                over = hit;
                if (hit != null) hit.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
            }
            if (hit != null) hit.SendMessage("OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
        }

        static GameObject UnderMouse()
        {
            Camera camera = Camera.main;
            if (camera == null) return null;
            Vector3 mouse = Input.mousePosition;
            float tan = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((mouse.x / camera.pixelWidth * 2f - 1f) * tan * camera.aspect,
                (mouse.y / camera.pixelHeight * 2f - 1f) * tan, 1f);
            Vector3 direction = camera.transform.TransformDirection(local).normalized;
            RaycastHit hit;
            if (Physics.Raycast(camera.transform.position, direction, out hit, camera.farClipPlane, Physics.DefaultRaycastLayers))
                return hit.collider.gameObject;
            return null;
        }
    }
}

// Stand-in for the Unity engine: OnMouseDown. When the left mouse button goes down, the ray from the main
// camera through the mouse position picks the first collider, and its GameObject gets OnMouseDown, as Unity does.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class MouseEvents
    {
#pragma warning disable CA2255 // a module initializer in a library is what registers the hook
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            Engine.FrameHooks += Step;
        }

        static void Step()
        {
            if (!Input.GetMouseButtonDown(0)) return;
            Camera camera = Camera.main;
            if (camera == null) return;
            Vector3 mouse = Input.mousePosition;
            float tan = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((mouse.x / camera.pixelWidth * 2f - 1f) * tan * camera.aspect,
                (mouse.y / camera.pixelHeight * 2f - 1f) * tan, 1f);
            Vector3 direction = camera.transform.TransformDirection(local).normalized;
            RaycastHit hit;
            if (Physics.Raycast(camera.transform.position, direction, out hit, camera.farClipPlane, Physics.DefaultRaycastLayers))
                hit.collider.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}

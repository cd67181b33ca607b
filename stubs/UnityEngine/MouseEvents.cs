// Stand-in for the Unity engine: the OnMouse messages. Each frame the ray from the main camera through the mouse
// position picks the first collider: its GameObject gets OnMouseEnter when the pointer comes onto it, OnMouseOver
// while it stays, OnMouseExit when it leaves, and OnMouseDown when the left mouse button goes down, as Unity does.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class MouseEvents
    {
        static GameObject hovered;

#pragma warning disable CA2255 // a module initializer in a library is what registers the hook
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            Engine.FrameHooks += Step;
        }

        static void Step()
        {
            GameObject under = null;
            Camera camera = Camera.main;
            if (camera != null)
            {
                Vector3 mouse = Input.mousePosition;
                float tan = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
                Vector3 local = new Vector3((mouse.x / camera.pixelWidth * 2f - 1f) * tan * camera.aspect,
                    (mouse.y / camera.pixelHeight * 2f - 1f) * tan, 1f);
                Vector3 direction = camera.transform.TransformDirection(local).normalized;
                RaycastHit hit;
                if (Physics.Raycast(camera.transform.position, direction, out hit, camera.farClipPlane, Physics.DefaultRaycastLayers))
                    under = hit.collider.gameObject;
            }
            if (hovered != under)
            {
                if (hovered != null) hovered.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
                hovered = under;
                if (under != null) under.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
            }
            if (under == null) return;
            under.SendMessage("OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonDown(0))
                under.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}

// Stand-in for Unity's Camera: renders nothing; maps screen, viewport and world points with its transform
// (position and rotation) and a real orthographic or perspective projection, so the mappings invert each other.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // First enabled camera tagged MainCamera among active objects; failing that, the first enabled camera (the scenes here are hand-built).
        public static Camera main
        {
            get
            {
                var all = allCameras;
                foreach (var c in all) if (c.CompareTag("MainCamera")) return c;
                return all.Length > 0 ? all[0] : null;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                var l = new List<Camera>();
                foreach (var o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).enabled) l.Add((Camera)o);
                return l.ToArray();
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float aspect => pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f;

        // Half the view's height at a distance z in front of the camera.
        float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeight(v.z);
            var local = new Vector3((v.x * 2f - 1f) * hh * aspect, (v.y * 2f - 1f) * hh, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeight(local.z);
            if (Math.Abs(hh) < 1e-12f) hh = 1e-12f;
            return new Vector3((local.x / (hh * aspect) + 1f) * 0.5f, (local.y / hh + 1f) * 0.5f, local.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.rotation * Vector3.forward : near - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
    }
}

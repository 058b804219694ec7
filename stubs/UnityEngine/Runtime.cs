// Stand-in for Unity's runtime services: Time, Input, Screen, Application, QualitySettings, PlayerPrefs,
// Debug, Random, Camera, Physics and BoxCollider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return EngineHost.FrameTime * EngineHost.timeScale; }
        }

        public static float time
        {
            get { return (float)EngineHost.time; }
        }

        public static float timeScale
        {
            get { return EngineHost.timeScale; }
            set { EngineHost.timeScale = value; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        /// <summary>
        /// True during the one frame after the host pressed the key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return EngineHost.keysDown.Contains(key);
        }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Screen
    {
        public static int width
        {
            // Screen size is fixed here at 1242 by 2208 at 401 dpi, in portrait. Unity reports the
            // real display.
            get { return 1242; }
        }

        public static int height
        {
            get { return 2208; }
        }

        public static float dpi
        {
            get { return 401f; }
        }

        public static ScreenOrientation orientation
        {
            get { return ScreenOrientation.Portrait; }
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void OpenURL(string url)
        {
            // This stub prints the URL to the console instead of opening it as Unity does.
            Console.WriteLine("open: " + url);
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        /// <summary>
        /// The empty body writes nothing. Unity writes the prefs to disk, but here they are lost
        /// when the run ends.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }
    }

    /// <summary>
    /// Seeded the same at every start, so a run repeats.
    /// </summary>
    public static class Random
    {
        static System.Random random = new System.Random(20190101);

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static float value
        {
            get { return (float)random.NextDouble(); }
        }

        /// <summary>
        /// max is exclusive, except when min equals max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = random.NextDouble() * Math.PI * 2;
                double radius = Math.Sqrt(random.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }

    /// <summary>
    /// Looks straight down: viewport x follows world x and viewport y follows world z, over a view
    /// 2 * orthographicSize high.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 100f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in EngineHost.FindAll(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.tag == "MainCamera")
                    {
                        return c;
                    }
                    // When no enabled camera is tagged MainCamera, this stub falls back to the
                    // first enabled camera. Unity returns null in that case.
                    first = first ?? (c.enabled ? c : null);
                }
                return first;
            }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        float ViewHeight
        {
            get { return orthographicSize * 2f; }
        }

        float ViewWidth
        {
            get { return ViewHeight * pixelWidth / pixelHeight; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / ViewWidth + 0.5f, (position.z - eye.z) / ViewHeight + 0.5f, eye.y - position.y);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            Vector3 eye = transform.position;
            float x = eye.x + (screenPoint.x / pixelWidth - 0.5f) * ViewWidth;
            float z = eye.z + (screenPoint.y / pixelHeight - 0.5f) * ViewHeight;
            return new Ray(new Vector3(x, eye.y, z), Vector3.down);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Distance along the ray to the box in its own rotated and scaled frame, or -1.
        /// </summary>
        internal float Intersect(Vector3 origin, Vector3 direction)
        {
            Vector3 o = transform.InverseTransformPoint(origin);
            Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
            float[] hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < lo[i] - 1e-4f || os[i] > hi[i] + 1e-4f)
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (lo[i] - os[i]) / ds[i];
                float t2 = (hi[i] - os[i]) / ds[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            if (tMax < tMin || tMax < 0f)
            {
                return -1f;
            }
            return Math.Max(tMin, 0f);
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            // The mask -1 hits every layer in this stub, whereas Unity's default skips the Ignore
            // Raycast layer.
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, -1);
        }

        /// <summary>
        /// Nearest box collider of an active object on a layer in the mask, within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            // Only box colliders can be hit here, unlike Unity, where every collider type takes
            // part.
            foreach (Object o in EngineHost.FindAll(typeof(BoxCollider)))
            {
                BoxCollider box = (BoxCollider)o;
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                float t = box.Intersect(origin, dir);
                if (t >= 0f && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = origin + dir * t, distance = t, collider = box };
                }
            }
            return hitInfo.collider != null;
        }
    }
}

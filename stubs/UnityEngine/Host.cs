// Stand-in for the Unity engine: the host loop (frames, rendering callbacks, GUI pass, clicks, touches), which Unity has no API for.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene: Start/Update, camera callbacks, the OnGUI pass and the end-of-frame destroys.
    /// Also feeds input (button clicks, touches) and exposes what the GUI drew.
    /// </summary>
    public static class Host
    {
        /// <summary>Seconds each frame stands for.</summary>
        public const float FrameTime = 0.02f;

        private static readonly List<string> m_screen = new List<string>();
        private static string m_click;

        /// <summary>The lines the last OnGUI pass drew, in draw order (a copy).</summary>
        public static List<string> Screen
        {
            get
            {
                return new List<string>(m_screen);
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;

            // Start where due, then Update, for the behaviours that exist at the start of the frame.
            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!IsRunning(mb))
                {
                    continue;
                }
                if (!mb.m_started)
                {
                    mb.m_started = true;
                    Messages.Invoke(mb, "Start");
                    if (!IsRunning(mb))
                    {
                        continue;
                    }
                }
                Messages.Invoke(mb, "Update");
            }

            // Render every enabled camera.
            List<Camera> cameras = new List<Camera>();
            foreach (GameObject go in Scene.Objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Camera cam in go.GetComponents<Camera>())
                    {
                        if (cam.enabled)
                        {
                            cameras.Add(cam);
                        }
                    }
                }
            }
            foreach (Camera cam in cameras)
            {
                if (Object.IsNull(cam) || !cam.enabled || !cam.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Camera.current = cam;
                cam.gameObject.SendMessage("OnPreRender");
                foreach (GameObject go in Scene.Objects.ToArray())
                {
                    if (!Object.IsNull(go) && go.activeInHierarchy)
                    {
                        go.SendMessage("OnWillRenderObject");
                    }
                }
                cam.gameObject.SendMessage("OnPostRender");
                Camera.current = null;
            }

            // GUI pass (behaviours whose Start has not run yet wait for the next frame).
            m_screen.Clear();
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (IsRunning(mb) && mb.m_started)
                {
                    GUI.enabled = true;
                    Messages.Invoke(mb, "OnGUI");
                }
            }
            GUI.enabled = true;
            m_click = null;

            Flush();
        }

        /// <summary>Runs that many frames.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>Applies the pending destroys now (OnDisable/OnDestroy run; the objects leave the scene).</summary>
        public static void Flush()
        {
            Scene.ApplyDestroys();
        }

        /// <summary>During the next OnGUI pass, the first enabled GUI.Button with that caption returns true, once.</summary>
        public static void Click(string caption)
        {
            m_click = caption;
        }

        /// <summary>Sends OnMouseUpAsButton to an active object with an enabled Collider; returns whether it was sent.</summary>
        public static bool Touch(GameObject obj)
        {
            if (Object.IsNull(obj) || !obj.activeInHierarchy)
            {
                return false;
            }
            foreach (Collider c in obj.GetComponents<Collider>())
            {
                if (c.enabled)
                {
                    obj.SendMessage("OnMouseUpAsButton");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Empties the scene (objects are marked destroyed, no callbacks), the resource cache, pending
        /// destroys, the click request and the screen; resets time, Camera.current and GUI.enabled.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in Scene.Objects)
            {
                go.Forget();
            }
            Scene.Objects.Clear();
            Scene.PendingDestroy.Clear();
            Resources.ClearCache();
            m_click = null;
            m_screen.Clear();
            Time.time = 0f;
            Time.deltaTime = FrameTime;
            Camera.current = null;
            GUI.enabled = true;
        }

        internal static void Draw(string line)
        {
            m_screen.Add(line);
        }

        internal static bool ConsumeClick(string caption)
        {
            if (m_click != null && m_click == caption)
            {
                m_click = null;
                return true;
            }
            return false;
        }

        private static bool IsRunning(MonoBehaviour mb)
        {
            return !Object.IsNull(mb) && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Scene.Objects)
            {
                if (Object.IsNull(go) || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour mb && mb.enabled)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }
    }
}

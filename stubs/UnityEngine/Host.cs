// Stand-in for the Unity engine: the host loop (frames, rendering callbacks, GUI pass, clicks, touches), which Unity has no API for.
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>Runs the scene's frames, feeds input (clicks, touches) and exposes what the GUI drew.</summary>
public static class Host
{
    private const float FrameTime = 0.02f;
    private static readonly List<string> m_screen = new List<string>();
    private static string m_click;

    /// <summary>The lines the last OnGUI pass drew, in draw order (a copy).</summary>
    public static List<string> Screen => new List<string>(m_screen);

    /// <summary>Runs one frame: Start where due and Update, camera callbacks, the OnGUI pass, then the pending destroys.</summary>
    public static void Frame()
    {
        Time.deltaTime = FrameTime;
        Time.time += FrameTime;
        foreach (MonoBehaviour mb in LiveBehaviours())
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

        List<Camera> cameras = new List<Camera>();
        foreach (GameObject go in Scene.Objects)
        {
            if (go.activeInHierarchy)
            {
                cameras.AddRange(System.Array.FindAll(go.GetComponents<Camera>(), c => c.enabled));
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
                if (!Object.IsNull(go))
                {
                    go.SendMessage("OnWillRenderObject");
                }
            }
            cam.gameObject.SendMessage("OnPostRender");
            Camera.current = null;
        }

        // Behaviours whose Start has not run yet get OnGUI from the next frame.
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
        Scene.ApplyDestroys();
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Frame();
        }
    }

    /// <summary>During the next OnGUI pass, the first enabled GUI.Button with that caption returns true, once.</summary>
    public static void Click(string caption) => m_click = caption;

    /// <summary>Sends OnMouseUpAsButton to an active object with an enabled Collider; returns whether it was sent.</summary>
    public static bool Touch(GameObject obj)
    {
        if (Object.IsNull(obj) || !obj.activeInHierarchy || !System.Array.Exists(obj.GetComponents<Collider>(), c => c.enabled))
        {
            return false;
        }
        obj.SendMessage("OnMouseUpAsButton");
        return true;
    }

    /// <summary>Empties the scene (no callbacks), the resource cache, pending destroys, click and screen; resets time, Camera.current, GUI.enabled.</summary>
    public static void Reset()
    {
        Scene.Objects.ForEach(go => go.Forget());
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

    internal static void Draw(string line) => m_screen.Add(line);

    internal static bool ConsumeClick(string caption)
    {
        if (m_click == null || m_click != caption)
        {
            return false;
        }
        m_click = null;
        return true;
    }

    private static bool IsRunning(MonoBehaviour mb) => !Object.IsNull(mb) && mb.enabled && mb.gameObject.activeInHierarchy;

    private static List<MonoBehaviour> LiveBehaviours()
    {
        List<MonoBehaviour> list = new List<MonoBehaviour>();
        foreach (GameObject go in Scene.Objects)
        {
            if (!Object.IsNull(go) && go.activeInHierarchy)
            {
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour mb && mb.enabled)
                    {
                        list.Add(mb);
                    }
                }
            }
        }
        return list;
    }
}

// Stand-in for UnityEngine.SceneManagement: the build list of named scenes (built by code), LoadScene, sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> s_Build = new List<KeyValuePair<string, Action>>();
        static Scene s_Active = new Scene(null, -1);
        static int s_Pending = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Stand-in extra: adds a scene to the build list (index = order added); build creates its objects.
        public static void AddToBuild(string name, Action build)
        {
            s_Build.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Build.Count)
            {
                Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
                return;
            }
            s_Pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            s_Pending = index;
        }

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        internal static int IndexOf(string sceneName)
        {
            return s_Build.FindIndex(s => s.Key == sceneName);
        }

        internal static bool LoadPending()
        {
            if (s_Pending < 0) return false;
            int index = s_Pending;
            s_Pending = -1;
            LoadNow(index);
            return true;
        }

        // Unload everything not kept by DontDestroyOnLoad, build the scene with Awake/OnEnable deferred
        // until the builder returns, then raise sceneLoaded. Start comes with the next frame.
        internal static void LoadNow(int index)
        {
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_KeepOnLoad) Object.DestroyNow(go);
            }
            Engine.Compact();
            s_Active = new Scene(s_Build[index].Key, index);
            Engine.s_Deferring = true;
            try
            {
                s_Build[index].Value();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
            finally
            {
                Engine.s_Deferring = false;
            }
            LifeCycle.WakeAll();
            try
            {
                sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }

        internal static void Reset()
        {
            s_Build.Clear();
            sceneLoaded = null;
            s_Pending = -1;
            s_Active = new Scene(null, -1);
        }
    }
}

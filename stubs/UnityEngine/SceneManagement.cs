// Stand-in for the Unity engine (UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<(Scene scene, Action build)> engScenes = new List<(Scene, Action)>();
        static Scene active = new Scene { name = "" };
        static (Scene scene, Action build)? pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => Queue(engScenes.FindIndex(s => s.scene.buildIndex == sceneBuildIndex), "#" + sceneBuildIndex);
        public static void LoadScene(string sceneName) => Queue(engScenes.FindIndex(s => s.scene.name == sceneName), sceneName);

        static void Queue(int i, string what)
        {
            if (i < 0) Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings");
            else pending = engScenes[i];
        }

        // Applied by Host at the end of the frame: unloads what is not kept, builds the new scene.
        internal static void ApplyPending()
        {
            if (pending == null) return;
            var p = pending.Value;
            pending = null;
            foreach (var g in Host.s_All.ToArray())
                if (!g.engDead && g.transform.parent == null && !g.engDontDestroy) Host.DestroyNow(g);
            active = p.scene;
            p.build?.Invoke();
            // The event always reports Single here, and no load keeps earlier scenes, unlike
            // Unity, whose LoadScene overloads take a LoadSceneMode and keep loaded scenes for
            // Additive.
            sceneLoaded?.Invoke(p.scene, LoadSceneMode.Single);
        }

        internal static void Register(int buildIndex, string name, Action build)
        {
            engScenes.RemoveAll(s => s.scene.buildIndex == buildIndex);
            engScenes.Add((new Scene { buildIndex = buildIndex, name = name }, build));
        }

        internal static void ResetStatics()
        {
            engScenes.Clear();
            active = new Scene { name = "" };
            pending = null;
            sceneLoaded = null;
        }
    }
}

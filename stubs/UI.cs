// Stands in for Unity's engine: UI images, scene loading and the TextMesh Pro namespace, written
// from their callers in src/.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectTransform
    {
        public Vector2 sizeDelta;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Draws nothing; keeps its colour, fill and size.</summary>
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
        public readonly RectTransform rectTransform = new RectTransform();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes by build index, each built by what the start registered for it (none: an empty
    /// scene). A load takes place at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static int? next;

        /// <summary>The build index loaded last.</summary>
        public static int loadedIndex { get; private set; } = -1;

        public static void Register(int buildIndex, Action build) { scenes[buildIndex] = build; }

        public static void LoadScene(int sceneBuildIndex) { next = sceneBuildIndex; }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            AsyncOperation operation = new AsyncOperation();
            loading.Add(operation);
            return operation;
        }

        /// <summary>Destroys every object and builds the scene asked for, if any.</summary>
        internal static bool LoadPending()
        {
            if (next == null)
            {
                return false;
            }
            GameObject.all.Clear();
            Coroutine.running.Clear();
            loadedIndex = next.Value;
            next = null;
            if (scenes.TryGetValue(loadedIndex, out Action build))
            {
                build();
            }
            loading.ForEach(operation => operation.isDone = true);
            loading.Clear();
            return true;
        }
    }
}

namespace TMPro
{
    /// <summary>Holds the namespace, which WolfMovement imports and uses nothing of.</summary>
    internal class Placeholder { }
}

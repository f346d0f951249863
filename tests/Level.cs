/*
 * These helpers reset the shared engine state between tests, build objects under an optional
 * parent and advance the loop in fixed steps; they also write CSV sheets into a temporary folder
 * kept per level and count the tags GBNHZshow records.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine's state is static: each test starts its own level.
static class Level
{
    public static void Load()
    {
        Application.LoadLevel(1);
        // Clearing the folder id makes the next Sheet call create a new folder.
        GameManager.balanceSheetId = null;
        GBN.GBNHZshow.Instance.shown.Clear();
    }

    public static GameObject Child(string name, Component parent, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        // A null parent leaves the object at the root.
        go.transform.parent = parent?.transform;
        return go;
    }

    public static T Make<T>(string name, Component parent = null) where T : Component => Child(name, parent, typeof(T)).GetComponent<T>();

    public static void Run(float seconds, float step = 0.1f)
    {
        // With the 0.5 margin, 0.3 s at 0.1 gives i < 2.5, so 3 frames.
        for (int i = 0; i < seconds / step - 0.5f; i++) EngineLoop.Frame(step);
    }

    public static void Sheet(string name, string rows)
    {
        // The folder is created once; later sheets with the same name overwrite their file.
        GameManager.balanceSheetId ??= Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(GameManager.balanceSheetId, name + ".csv"), rows);
    }

    public static int Shown(string tag) => GBN.GBNHZshow.Instance.shown.Count(t => t == tag);
}

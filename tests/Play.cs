using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Android;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps its save in a static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does, on a save folder of its own, and types the player's commands.
/// </summary>
static class Play
{
    public static string Folder;

    public static string Start(string folder = null)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
        GameManager.js = new Data();
        GetDrop.countBox = 0;
        AndroidAppodealClient.NoFill = AndroidAppodealClient.CloseEarly = false;
        PlayerLoop.errors.Clear();
        return Program.Start();
    }

    /// <summary>
    /// Quits and starts again on the same save, as the next launch does.
    /// </summary>
    public static string Restart()
    {
        PlayerLoop.Quit();
        return Start(Folder);
    }

    public static string Do(params string[] commands)
    {
        string screen = "";
        foreach (string command in commands)
            screen = Program.Do(command);
        Assert.Empty(PlayerLoop.errors);
        return screen;
    }

    static IEnumerable<KeyValuePair<string, GameObject>> Tree(GameObject go, string path)
    {
        yield return new KeyValuePair<string, GameObject>(path, go);
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (KeyValuePair<string, GameObject> child in Tree(go.transform.GetChild(i).gameObject, path + "/" + go.transform.GetChild(i).gameObject.name))
                yield return child;
    }

    /// <summary>
    /// The first component of type T whose object's path ends with path, shown or not.
    /// </summary>
    public static T Get<T>(string path = "") where T : class
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(root => Tree(root, root.name))
            .Where(p => p.Key.EndsWith(path)).Select(p => p.Value.GetComponent<T>()).First(c => c != null);
    }

    public static GameManager GM { get { return Get<GameManager>(); } }
    public static Data js { get { return GameManager.js; } }
}

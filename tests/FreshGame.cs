using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as Unity scripts do, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh database with no scene loaded.</summary>
public abstract class FreshGame {
    protected FreshGame() {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        GameObject.sceneObjects.Clear();
    }
}

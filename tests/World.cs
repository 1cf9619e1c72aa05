
// The engine stand-in is one global world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with its own save folder, and builds the example's scenes
/// as the engine would load them.
/// </summary>
public abstract class World : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Host.Reset();
        Host.PersistentDataPath = SaveFolder;
        BGMManager.iWorldNum = 0;
        BGMManager.iFinalStage = 0;
        Random.InitState(1);
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }

    protected static LobbyManager Lobby()
    {
        Scenes.Install();
        Host.LoadScene("LobbyScene");
        Host.Run(0.1f);
        return GameObject.Find("GameManager").GetComponent<LobbyManager>();
    }

    protected static GameManager Battle(int world = 0)
    {
        BGMManager.iWorldNum = world;
        Scenes.Install();
        Host.LoadScene("MainScene");
        Host.Run(0.1f);
        return GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    protected string SavedFile(string name) => Path.Combine(SaveFolder, name + ".json");

    /// <summary>An object built inactive, as a scene holds it before it is loaded.</summary>
    protected static T Inactive<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }
}

/*
 * Keeps the player's score and high score, moving them between three places: a Player object in
 * memory, an SOPlayerData asset used as a cache, and an Odin binary file under
 * Application.persistentDataPath. Awake seeds the Player from the cache; Load then replaces it
 * from the file when one exists and copies the result back into the cache. After Start subscribes,
 * score events add to the in-memory score, and load or save events naming PLAYER or ALL reload or
 * rewrite the file.
 */
using UnityEngine;
using Sirenix.Serialization;
using System.IO;

public class PlayerService : MonoBehaviour, IService
{
    private ServiceEnum serviceEnum;
    private ServiceStateEnum serviceState;
    private ActionEventBroker actionEventBroker;

    [SerializeField]
    private SOPlayerData cache;

    public SOGameConfiguration gameConfig;

    private static string dataPath;

    private Player player;

    private void Awake()
    {
        serviceState = ServiceStateEnum.NOT_STARTED;

        // dataPath is static, so all PlayerService instances share it, and the last Awake to run
        // sets its value.
        dataPath = Application.persistentDataPath + Constant.PLAYER_DATA_SAVE_PATH;

        // The Player starts from the cached values; Load below replaces it with the file's when
        // there is one.
        if (player == null)
        {
            player = new Player();

            LoadFromCache();
        }

        Load(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        serviceState = ServiceStateEnum.STARTING;

        serviceEnum = ServiceEnum.PLAYER;

        actionEventBroker = ActionEventBroker.Instance;

        actionEventBroker.LoadDataEvent += OnLoadData;
        actionEventBroker.SaveDataEvent += OnSaveData;
        actionEventBroker.UpdateScoreEvent += OnUpdateScore;

        serviceState = ServiceStateEnum.RUNNING;
    }

    private void OnDestroy()
    {
        // The broker outlives the scene, so the handlers are taken off when this object goes.
        ActionEventBroker.Instance.LoadDataEvent -= OnLoadData;
        ActionEventBroker.Instance.SaveDataEvent -= OnSaveData;
        ActionEventBroker.Instance.UpdateScoreEvent -= OnUpdateScore;
    }

    // EVENTS

    private void OnLoadData(object sender, InfoEventArgs<ServiceEnum> e)
    {
        ServiceEnum service = e.info1;

        if (service == serviceEnum || service == ServiceEnum.ALL)
        {
            Load(true);
        }
    }

    private void OnSaveData(object sender, InfoEventArgs<ServiceEnum> e)
    {
        ServiceEnum service = e.info1;

        if (service == serviceEnum || service == ServiceEnum.ALL)
        {
            Save();
        }
    }

    private void OnUpdateScore(object sender, InfoEventArgs<int> e)
    {
        // Example: a +10 event with score 95 and high score 100 gives a score of 105, and SetScore
        // then raises the high score to 105.
        player.SetScore(player.GetScore() + e.info1);
    }

    // IService

    public void Save()
    {
        // The cache asset is updated first, so it holds the same values that are then written to
        // the file.
        SaveToCache();

        byte[] bytes = SerializationUtility.SerializeValue(player, DataFormat.Binary);
        File.WriteAllBytes(dataPath, bytes);
        
        Debug.Log("[PlayerService.Save] Completed saving data to |" + dataPath + "|");
    }

    public void SaveToCache()
    {
        cache.score = player.GetScore();
        cache.highScore = player.GetHighScore();
    }

    public void Load(bool updateCache)
    {
        if (File.Exists(dataPath))
        {
            byte[] bytes = File.ReadAllBytes(dataPath);
            // Deserializing replaces the Player object outright, so whenever the file exists, the
            // cache-seeded values from Awake are discarded.
            player = SerializationUtility.DeserializeValue<Player>(bytes, DataFormat.Binary);
        }

        if (updateCache)
        {
            SaveToCache();
        }
        
        Debug.Log("[PlayerService.Load] Completed loading data from |" + dataPath + "|");
    }

    public void LoadFromCache()
    {
        player.SetScore(cache.score);
        player.SetHighScore(cache.highScore);
    }
}

/// <summary>
/// Service kinds and start-up states, plus IService for saving and loading, either directly or
/// through a cache.
/// </summary>
public enum ServiceEnum
{
    AUDIO,
    EFFECT,
    PLAYER,
    ALL
}

public enum ServiceStateEnum
{
    NOT_STARTED,
    STARTING,
    RUNNING,
}

public interface IService
{
    void Save();
    void SaveToCache();
    void Load(bool updateCache);
    void LoadFromCache();
}

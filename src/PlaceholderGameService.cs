/*
 * Runs the broker once as a test. On its first Update it sends, in this order: a PLAYER load, a
 * score increase of 10, a sound request with no clip and handle 500, an effect named test with
 * handle 1000, and a PLAYER save. Each step has its own flag, so nothing repeats on later frames.
 */
using UnityEngine;

public class PlaceholderGameService : MonoBehaviour, IService
{
    private ServiceEnum serviceEnum;
    private ActionEventBroker actionEventBroker;

    public SOGameConfiguration gameConfig;

    private bool hasLoadedData = false;
    private bool hasUpdatedScore = false;
    private bool hasPlayedSound = false;
    private bool hasPlayedEffect = false;
    private bool hasSavedData = false;

    // Start is called before the first frame update
    void Start()
    {
        actionEventBroker = ActionEventBroker.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // Sending from Update rather than Start lets the services' Start methods subscribe first.
        // For objects present at scene load, Unity runs every Start before the first Update.
        if (!hasLoadedData)
        {
            Debug.Log("[PlaceholderGameService.Update] Loading PlayerService data.");
            actionEventBroker.LoadService(this.gameObject, new InfoEventArgs<ServiceEnum>(ServiceEnum.PLAYER));
            hasLoadedData = true;
        }

        if (!hasUpdatedScore)
        {
            Debug.Log("[PlaceholderGameService.Update] Updating Score!");
            // PlayerService adds this 10 to its current score rather than replacing the score, and
            // raises the high score if the new sum exceeds it.
            actionEventBroker.UpdateScore(this.gameObject, new InfoEventArgs<int>(10));
            hasUpdatedScore = true;
        }

        if (!hasPlayedSound)
        {
            Debug.Log("[PlaceholderGameService.Update] Playing sound.");
            actionEventBroker.PlaySound(this.gameObject, new InfoEventArgs<AudioClip, int>(null, 500));
            hasPlayedSound = true;
        }

        if (!hasPlayedEffect)
        {
            Debug.Log("[PlaceholderGameService.Update] Playing effect.");
            actionEventBroker.PlayEffect(this.gameObject, new InfoEventArgs<string, int>("test", 1000));
            hasPlayedEffect = true;
        }

        if (!hasSavedData)
        {
            Debug.Log("[PlaceholderGameService.Update] Saving PlayerService data.");
            actionEventBroker.SaveService(this.gameObject, new InfoEventArgs<ServiceEnum>(ServiceEnum.PLAYER));
            hasSavedData = true;
        }
    }

    // IService

    public void Save()
    {
        SaveToCache();
    }

    public void SaveToCache()
    {
    }

    public void Load(bool updateCache)
    {
        if (updateCache)
        {
            SaveToCache();
        }
    }

    public void LoadFromCache()
    {
        
    }
}

/*
 * Audio service that attaches itself to the shared ActionEventBroker for load, save, start-up and
 * play-sound events, and steps its serviceState from NOT_STARTED through STARTING to RUNNING. It
 * acts on load, save and start-up events only when the event names AUDIO or ALL. Each sound
 * request is written to the log with its clip and handle.
 */
using UnityEngine;

public class AudioService : MonoBehaviour, IService
{
    private ServiceEnum serviceEnum;
    private ServiceStateEnum serviceState;
    private ActionEventBroker actionEventBroker;

    public SOGameConfiguration gameConfig;

    private void Awake()
    {
        // Awake runs before Start, so at this point serviceEnum still holds the enum's default
        // value and no handlers are attached.
        serviceState = ServiceStateEnum.NOT_STARTED;

        Load(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        serviceState = ServiceStateEnum.STARTING;

        // serviceEnum is set here, before subscribing, so every handler compares against AUDIO
        // from the first event it receives.
        serviceEnum = ServiceEnum.AUDIO;

        actionEventBroker = ActionEventBroker.Instance;

        // Because subscribing happens in Start, this service misses any broker event raised before
        // this Start runs.
        actionEventBroker.LoadDataEvent += OnLoadData;
        actionEventBroker.SaveDataEvent += OnSaveData;
        actionEventBroker.StartUpEvent += OnStartUp;
        actionEventBroker.PlaySoundEvent += OnPlaySound;

        serviceState = ServiceStateEnum.RUNNING;
    }

    private void OnDestroy()
    {
        // The broker outlives the scene, so the handlers are taken off when this object goes.
        ActionEventBroker.Instance.LoadDataEvent -= OnLoadData;
        ActionEventBroker.Instance.SaveDataEvent -= OnSaveData;
        ActionEventBroker.Instance.StartUpEvent -= OnStartUp;
        ActionEventBroker.Instance.PlaySoundEvent -= OnPlaySound;
    }

    // EVENT CALLBACK FUNCTIONS

    private void OnLoadData(object sender, InfoEventArgs<ServiceEnum> e)
    {
        ServiceEnum service = e.info1;

        // ALL lets one broadcast, such as SceneLoader's start-up message, reach this service along
        // with others. Any other service value is ignored here.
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

    private void OnStartUp(object sender, InfoEventArgs<ServiceEnum> e)
    {
        ServiceEnum service = e.info1;

        if (service == serviceEnum || service == ServiceEnum.ALL)
        {
            StartUp();
        }
    }

    private void OnPlaySound(object sender, InfoEventArgs<AudioClip, int> e)
    {
        AudioClip clip = e.info1;
        int handle = e.info2;

        Debug.Log("[OnPlaySound] Received PlaySoundEvent with data: (" + clip + "," + handle + ")");
    }

    private void StartUp()
    {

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
        // With updateCache true, Load ends by pushing state into the cache through SaveToCache.
        // Both Awake and OnLoadData pass true.
        if (updateCache)
        {
            SaveToCache();
        }
    }

    public void LoadFromCache()
    {
        
    }
}

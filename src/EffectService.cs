/*
 * Effect service connected to the shared ActionEventBroker. In Start it subscribes to play-effect,
 * load and save events and moves serviceState from NOT_STARTED through STARTING to RUNNING. It
 * honours load and save requests only when they name EFFECT or ALL, and it logs each effect
 * request with its name and handle. Unlike AudioService, it does not listen for start-up events.
 */
using UnityEngine;

public class EffectService : MonoBehaviour, IService
{
    private ServiceEnum serviceEnum;
    private ServiceStateEnum serviceState;
    private ActionEventBroker actionEventBroker;

    public SOGameConfiguration gameConfig;

    private void Awake()
    {
        serviceState = ServiceStateEnum.NOT_STARTED;

        Load(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        serviceState = ServiceStateEnum.STARTING;

        // This is set before subscribing, so the filters compare against EFFECT from the first
        // event received.
        serviceEnum = ServiceEnum.EFFECT;

        actionEventBroker = ActionEventBroker.Instance;

        actionEventBroker.PlayEffectEvent += OnPlayEffect;
        actionEventBroker.LoadDataEvent += OnLoadData;
        actionEventBroker.SaveDataEvent += OnSaveData;

        serviceState = ServiceStateEnum.RUNNING;
    }

    private void OnDestroy()
    {
        // The broker outlives the scene, so the handlers are taken off when this object goes.
        ActionEventBroker.Instance.PlayEffectEvent -= OnPlayEffect;
        ActionEventBroker.Instance.LoadDataEvent -= OnLoadData;
        ActionEventBroker.Instance.SaveDataEvent -= OnSaveData;
    }

    // EVENTS

    private void OnPlayEffect(object sender, InfoEventArgs<string, int> e)
    {
        string effect = e.info1;
        int handle = e.info2;

        Debug.Log("[OnPlayEffect] Received PlayEffectEvent with data: (" + effect + "," + handle + ")");
    }

    private void OnLoadData(object sender, InfoEventArgs<ServiceEnum> e)
    {
        ServiceEnum service = e.info1;

        // Any service value other than EFFECT or ALL is ignored, so the PLAYER load sent by
        // PlaceholderGameService passes by this service without effect.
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

    //IService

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

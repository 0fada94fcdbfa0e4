using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    private ActionEventBroker actionEventBroker;
    private bool hasSentStartupMessage = false;

    // Start is called before the first frame update
    void Start()
    {
        actionEventBroker = ActionEventBroker.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // Sent from the first Update rather than Start, so that services have already subscribed
        // in their own Start.
        if (!hasSentStartupMessage)
        {
            actionEventBroker.StartUpService(this.gameObject, new InfoEventArgs<ServiceEnum>(ServiceEnum.ALL));
            hasSentStartupMessage = true;
        }
    }
}

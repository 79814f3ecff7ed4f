/*
 * Offers one transport while the hero stays near its source. Each frame, once the hero is more
 * than hideDistance (3 by default) away, the prompt closes through UI.current.CancelTransport. The
 * button sends the hero to transportId and then closes the prompt.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TransportUIScript : MonoBehaviour
{
    public static TransportUIScript current;
    public int transportId;
    public TMP_Text messageText;
    public float hideDistance = 3f;

    public GameObject transport;
    public Button transportButton;

    private void Update()
    {
        GetDistanceToGameObject gdtgo = new GetDistanceToGameObject(transport, Hero.current.gameObject);
        float distance = gdtgo.GetDistance();

        if (distance > hideDistance)
        {
            UI.current.CancelTransport();
        }
    }

    private void Awake()
    {
        current = this;
    }

    private void OnEnable()
    {
        transportButton.Select();
    }

    public void Transport()
    {
        Hero.current.Transport(transportId);
        UI.current.CancelTransport();
    }
}

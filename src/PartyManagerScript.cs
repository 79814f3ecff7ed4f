/*
 * Keeps the party manager panel in step with Party.current by polling every frame. The leader
 * label is rebuilt only when the leader ID changes. Member panels 0 to 3 are shown only while
 * Party.current.Member returns someone for that index, and the leader panel is hidden when the
 * hero leads. While the panel is enabled, player input is disabled and restored on disable, and a
 * controller close icon shows when a gamepad is connected.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class PartyManagerScript : MonoBehaviour
{

    public static PartyManagerScript current;

    public Text partyLeaderText;
    public GameObject partyLeaderPanel;
    public GameObject partyMember1;
    public GameObject partyMember2;
    public GameObject partyMember3;
    public GameObject partyMember4;
    
    public GameObject[] partyMemberPanels;
    
    public Button leavePartyButton;
    public Image controllerCloseImage;
    
    private long partyLeaderID;
    
    void Awake()
    {
        current = this;
    }
    
    private void OnEnable()
    {
        UI.current.controls.Player.Disable();
        // With a gamepad connected, focus starts on the leave button.
        if (Gamepad.all.Count > 0)
        {
            leavePartyButton.Select();
        }
    }
    void OnDisable()
    {
        UI.current.controls.Player.Enable();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Rebuilds the array from the four member fields in order, replacing any inspector value,
        // and hides every panel until the first Update decides what to show.
        partyMemberPanels=new GameObject[4];
        
        partyMemberPanels[0]=partyMember1;
        partyMemberPanels[1]=partyMember2;
        partyMemberPanels[2]=partyMember3;
        partyMemberPanels[3]=partyMember4;

        partyLeaderPanel.SetActive(false);
        partyMember1.SetActive(false);
        partyMember2.SetActive(false);
        partyMember3.SetActive(false);
        partyMember4.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        Party p=Party.current;

        // partyLeaderID caches the last ID seen, so the name lookup runs only on a change. It
        // starts at 0, so the first Update with a nonzero leader ID fills the label.
        if(partyLeaderID!=p.GetLeaderID())
        {
            partyLeaderID=p.GetLeaderID();
            if(partyLeaderID==Hero.current.inhabitantID)
            {
                //You are the leader
                partyLeaderText.text="Party Leader: "+Hero.current.inhabitantName;
            }
            else
            {
                // When another player leads, the name comes from that player's Inhabitant
                // component, found through ActivePlayers.
                partyLeaderText.text="Party Leader: "+ActivePlayers.current.GetPlayerFromID(partyLeaderID).GetComponent<Inhabitant>().inhabitantName;
            }
        }

        // Visibility is recomputed from Party.current every frame, so ShowMember and HideMember
        // only hold until the next Update.
        for(int i=0; i<4; i++)
        {
            partyMemberPanels[i].SetActive(Party.current.Member(i)!=null);
        }
        
        if(p.GetLeaderID()==Hero.current.inhabitantID) //Im the leader, no need for the leader panel
        {
            partyLeaderPanel.SetActive(false);
        }
        else //Im not the leader, show the leader panel
        {
            partyLeaderPanel.SetActive(true);
        }
        
        ShowHideCloseControllerIcon();
    }
    
    private void ShowHideCloseControllerIcon()
    {
        if (Gamepad.all.Count > 0)
        {
            controllerCloseImage.gameObject.SetActive(true);
            if (UI.current.isDSController)
            {
                // The sprite follows UI.current.isDSController: psOSprite when true, xboxBSprite
                // otherwise.
                controllerCloseImage.sprite = UI.current.psOSprite;
            }
            else
            {
                //Set the controller buttons icons to Xbox ones
                controllerCloseImage.sprite = UI.current.xboxBSprite;
            }
        }
        else
        {
            controllerCloseImage.gameObject.SetActive(false);
        }
    }
    
    public void Leave()
    {
        Party.current.Leave();
    }

    public void ShowMember(int i)
    {
        partyMemberPanels[i].SetActive(true);
    }

    public void HideMember(int i)
    {
        partyMemberPanels[i].SetActive(false);
    }
}

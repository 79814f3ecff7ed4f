/*
 * Runs the conversation panel and publishes itself as ConversationUIScript.current in Awake.
 * GetMainConvo blanks the player emoji and sends an "mconvo" request for the NPC on npcGameObject.
 * ShowConversation renders a Conversation: it formats and shows the text, sets the speaker
 * portrait, name and emojis, and rebuilds the follow-up buttons from the prefab. Emotion ids 1 to
 * 11 map to sprites through SetEmojiSprite; 0 leaves the sprite as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using MiniJSON;

public class ConversationUIScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so when several instances exist, the one that woke last is the one
    /// referenced.
    /// </summary>
    public static ConversationUIScript current;

    /// <summary>
    /// Must be set before GetMainConvo or ShowConversation: it supplies the NPC id for the request
    /// and the default portrait and name.
    /// </summary>
    public GameObject npcGameObject;

    public int conversationID;
    public int npcEmotionID;

    /// <summary>
    /// These are the ids carried in Conversation.emotionID, Conversation.playerEmotionID and
    /// FollowUp.emotionID.
    /// </summary>
    private const int _noChange = 0;
    private const int _happy = 1;
    private const int _neutral = 2;
    private const int _sad = 3;
    private const int _angry = 4;
    private const int _confused = 5;
    private const int _inLove = 6;
    private const int _deviousEvil = 7;
    private const int _laughing = 8;
    private const int _sly = 9;
    private const int _scared = 10;
    private const int _blank = 11;

    public Text npcNameText;
    public Image npcPortrait;
    public Text characterNameText;
    public Text characterSaidText;
    public Text conversationText;
    public GameObject followUpsPanel;
    public GameObject followUpPrefab;
    public ScrollRect characterSaidScrollRect;
    public ScrollRect conversationScrollRect;
    public ScrollRect followUpScrollRect;

    public Image npcEmoji;
    public Image playerEmoji;

    public Sprite blank;
    public Sprite happyEmoji;
    public Sprite neutralEmoji;
    public Sprite sadEmoji;
    public Sprite angryEmoji;
    public Sprite confusedEmoji;
    public Sprite inLoveEmoji;
    public Sprite deviousEvilEmoji;
    public Sprite laugingEmoji;
    public Sprite slyEmoji;
    public Sprite scaredEmoji;

    /// <summary>
    /// Used only to select the first follow-up button that ShowConversation creates; it is set back
    /// to 0 when that call finishes.
    /// </summary>
    private int followUpCount = 0;

    private void Awake()
    {
        ConversationUIScript.current = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// For an NPC with npcID 5, this sends {"command":"mconvo","npcID":5}; a write failure is only
    /// logged.
    /// </summary>
    public void GetMainConvo()
    {
        this.SetDefaultPlayerEmoji();
        NPC npcSelect = this.npcGameObject.GetComponent<NPC>();
        Dictionary<string, object> outDict = new Dictionary<string, object>();
        outDict.Add("command", "mconvo");
        outDict.Add("npcID", npcSelect.npcID);
        string str = MiniJSON.Json.Serialize(outDict);
        try
        {
            CommandComm.WriteLine(str);
        }
        catch (Exception e)
        {
            Debug.Log("ConversationUIScript->GetMainConvo Exception: " + e);
        }
    }

    public void ShowConversation(Conversation convo)
    {
        // A normalizedPosition of (0, 1) is the top-left corner, so new text starts scrolled to
        // its beginning.
        this.ResetConvoScrolls();
        this.conversationID = convo.id;
        // The formatted text is written back into convo.script, so the Conversation object passed
        // in is changed by this call.
        convo.script = UI.current.FormatText(convo.script);
        this.conversationText.text = convo.script;
        this.characterNameText.text = Hero.current.inhabitantName;

        this.npcEmotionID = convo.emotionID;
        this.SetNPCEmoji();
        // An id of 0 keeps the player emoji as it was, which is blank after GetMainConvo or Reset.
        if (convo.playerEmotionID != _noChange)
        {
            this.SetPlayerEmoji(convo.playerEmotionID);
        }
        // A positive speakerID means another NPC speaks: the portrait comes from the NPCTypes
        // lookup and the name from convo.speakerName instead of from npcGameObject.
        if (convo.speakerID > 0)
        {
            GameObject other = NPCTypes.current.GetNPC(convo.speakerID);
            NPC npc = other.GetComponent<NPC>();
            this.npcPortrait.sprite = npc.portrait;
            this.npcNameText.text = convo.speakerName;
        }
        else
        {
            this.npcPortrait.sprite = this.npcGameObject.GetComponent<NPC>().portrait;
            this.npcNameText.text = this.npcGameObject.GetComponent<NPC>().inhabitantName;
        }

        // An empty line leaves characterSaidText unchanged, so the previous text stays until
        // ShowCharacterSaid or Reset replaces it.
        if (convo.characterSaid != "")
        {
            convo.characterSaid = UI.current.FormatText(convo.characterSaid);
            this.characterSaidText.text = convo.characterSaid;
        }

        // Destroy takes effect at the end of the frame, so the old buttons stay as children for
        // the rest of this frame while the new ones are added after them.
        foreach (Transform t in this.followUpsPanel.transform)
        {
            Destroy(t.gameObject);
        }

        
        foreach (FollowUp followUp in convo.followUps)
        {
            GameObject fup = Instantiate(this.followUpPrefab);
            fup.transform.SetParent(this.followUpsPanel.transform, false);
            FollowUpButtonScript fupbs = fup.GetComponent<FollowUpButtonScript>();
            fupbs.followUp = followUp;
            fupbs.emotionID = followUp.emotionID;
            fupbs.Populate();
            // With three follow-ups, the first button is selected and the count becomes 1, so the
            // other two are skipped; with no follow-ups, nothing is selected.
            if (this.followUpCount == 0)
            {
                fupbs.selectButton.Select();
                this.followUpCount++;
            }
        }

        this.followUpCount = 0;
    }

    private void SetNPCEmoji()
    {
        this.SetEmojiSprite(this.npcEmotionID, this.npcEmoji);
    }

    public void SetPlayerEmoji(int emotionID)
    {
        this.SetEmojiSprite(emotionID, this.playerEmoji);
    }

    /// <summary>
    /// Ids outside 0 to 11 match no case and leave the image unchanged, the same as 0.
    /// </summary>
    private void SetEmojiSprite(int emotionID, Image image)
    {
        switch (emotionID)
        {
            case _noChange:
                break;
            case _happy:
                image.sprite = this.happyEmoji;
                break;
            case _neutral:
                image.sprite = this.neutralEmoji;
                break;
            case _sad:
                image.sprite = this.sadEmoji;
                break;
            case _angry:
                image.sprite = this.angryEmoji;
                break;
            case _confused:
                image.sprite = this.confusedEmoji;
                break;
            case _inLove:
                image.sprite = this.inLoveEmoji;
                break;
            case _deviousEvil:
                image.sprite = this.deviousEvilEmoji;
                break;
            case _laughing:
                image.sprite = this.laugingEmoji;
                break;
            case _sly:
                image.sprite = this.slyEmoji;
                break;
            case _scared:
                image.sprite = this.scaredEmoji;
                break;
            case _blank:
                image.sprite = this.blank;
                break;

        }
    }

    private void SetDefaultPlayerEmoji()
    {
        this.SetPlayerEmoji(_blank);
    }


    private void ResetConvoScrolls()
    {
        this.conversationScrollRect.normalizedPosition = new Vector2(0, 1);
        this.characterSaidScrollRect.normalizedPosition = new Vector2(0, 1);
        this.followUpScrollRect.normalizedPosition = new Vector2(0, 1);
    }

    public void ShowCharacterSaid(string s)
    {
        
            // Unlike ShowConversation, this does not check for an empty string, so "" clears the
            // text.
            s = UI.current.FormatText(s);
            this.characterSaidText.text = s;
    }

    /// <summary>
    /// Only the two texts and the player emoji are reset; the NPC emoji, portrait, follow-up
    /// buttons and conversationID keep their values.
    /// </summary>
    public void Reset()
    {
        this.characterSaidText.text = "";
        this.conversationText.text = "";
        this.SetDefaultPlayerEmoji();
    }
}

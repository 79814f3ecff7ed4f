/*
 * Button for one conversation follow-up. Populate formats the choice text and picks an icon.
 * SelectFollowUp sends the choice id as a "cfup" command, updates the conversation UI, and then,
 * depending on the follow-up's flags, opens the bank or store panel or closes the conversation.
 * The followUp field must be assigned before either method runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class FollowUpButtonScript : MonoBehaviour
{
    public Image buttonImage;
    public Text choiceText;
    public FollowUp followUp;
    public Sprite righteousIcon;
    public Sprite nefariousIcon;
    public Sprite actionIcon;
    public Sprite orderIcon;
    public Sprite storeIcon;
    public Sprite bankIcon;
    public int emotionID;
    public Button selectButton;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Populate()
    {
        // The formatted text is written back into followUp.choice, so calling Populate twice
        // formats it twice.
        followUp.choice = UI.current.FormatText(followUp.choice);
        choiceText.text = followUp.choice;
        SetIcon();
    }

    /// <summary>
    /// The first matching flag wins, checked in the order bank, store, overflow, then positive
    /// righteous, nefarious, action and order awards. Overflow reuses storeIcon. With no match, the
    /// image keeps whatever state it already had.
    /// </summary>
    private void SetIcon()
    {
        if (followUp.showBankUI)
        {
            buttonImage.gameObject.SetActive(true);
            buttonImage.sprite = bankIcon;
        }
        else if (followUp.showStoreUI)
        {
            buttonImage.gameObject.SetActive(true);
            buttonImage.sprite = storeIcon;
        }
        else if (followUp.showOverflowUI)
        {
            buttonImage.gameObject.SetActive(true);
            buttonImage.sprite = storeIcon;
        }
        else if (followUp.awardedRighteous > 0)
        {
            buttonImage.gameObject.SetActive(true);
            buttonImage.sprite = righteousIcon;
        }
        else if (followUp.awardedNefarious > 0)
        {
            buttonImage.gameObject.SetActive(true);
            buttonImage.sprite = nefariousIcon;
        }
        else if (followUp.awardedAction > 0)
        {
            buttonImage.gameObject.SetActive(true);
            buttonImage.sprite = actionIcon;
        }
        else if (followUp.awardedOrder > 0)
        {
            buttonImage.gameObject.SetActive(true);
            buttonImage.sprite = orderIcon;
        }
    }

    public void SelectFollowUp()
    {
        SendChoice();
        // The emoji uses this button's own emotionID field, not followUp.emotionID.
        ConversationUIScript.current.SetPlayerEmoji(emotionID);

        // The reply is shown only when the follow-up carries a script.
        if (followUp.script != null)
        {
            ConversationUIScript.current.ShowCharacterSaid(followUp.script);
        }

        // The branches are exclusive and follow SetIcon's order: bank, store, overflow, then
        // closeConvo. Each panel branch hands the conversation's NPC to its panel before opening
        // the panel and closing the conversation.
        if (followUp.showBankUI)
        {
            UI.current.bankPanel.GetComponent<BankPanelUIScript>().bankTeller =
                ConversationUIScript.current.npcGameObject;
            UI.current.ToggleBankPanel();
            UI.current.CloseConversation();
        }
        else if (followUp.showStoreUI)
        {
            StoreUISCript storeUI = UI.current.storePanel.GetComponent<StoreUISCript>();
            storeUI.vendor = ConversationUIScript.current.npcGameObject;
            // The conversation NPC object must carry an NPC component, or this line throws.
            storeUI.npcServerTypeID = ConversationUIScript.current.npcGameObject
                .GetComponent<NPC>().npcID;
            storeUI.overflowVendor = false;
            UI.current.ToggleStorePanel();
            UI.current.CloseConversation();
        }
        else if (followUp.showOverflowUI)
        {
            StoreUISCript storeUI = UI.current.storePanel.GetComponent<StoreUISCript>();
            storeUI.vendor = ConversationUIScript.current.npcGameObject;
            storeUI.npcServerTypeID = ConversationUIScript.current.npcGameObject
                .GetComponent<NPC>().npcID;
            // Same store panel as the branch above, but marked as the overflow vendor.
            storeUI.overflowVendor = true;
            UI.current.ToggleStorePanel();
            UI.current.CloseConversation();
        }
        else if (followUp.closeConvo)
        {
            //Used to catch any quest turn-ins added from 
            //any follow-up actions before closing the convo
            ActiveNPCs.current.CheckForQuestTurnIns();
            UI.current.CloseConversation();
        }
    }

    private void SendChoice()
    {
        Dictionary<string, object> cmd = new Dictionary<string, object>();
        cmd.Add("command", "cfup");
        cmd.Add("followUpID", followUp.id);

        string command = Json.Serialize(cmd);

        Debug.Log("Choose Follow-Up command: " + command);

        try
        {
            CommandComm.WriteLine(command);

        }
        catch (Exception e)
        {
            Debug.Log("FollowUpButtonScript->SendChoice Exception: " + e);
        }

    } //End of SendChoice

} //End of FollowButtonScript Class

/*
 * Holds one dialogue step received from the server. PopulateFromDict fills it from a dictionary
 * decoded by MiniJSON, matching known keys and ignoring all others. The nested "followUps" entry
 * becomes a list of FollowUp objects, each keyed by its numeric id.
 */
using System.Collections.Generic;
using UnityEngine;

public class Conversation
{
    public int id;
    public string script;
    public int speakerID;
    public string speakerName;
    public int npcID;
    /// <summary>
    /// Left as "" when the key is absent; ConversationUIScript only updates the spoken-line text
    /// when this is not "".
    /// </summary>
    public string characterSaid = ""; // optional
    public int emotionID;
    public int playerEmotionID;

    public List<FollowUp> followUps = new List<FollowUp>();

    public void PopulateFromDict(Dictionary<string, object> convoDict)
    {
        foreach (KeyValuePair<string, object> kvp in convoDict)
        {
            if (kvp.Key == "id")
            {
                // MiniJSON boxes whole numbers as long, and unboxing straight to int would throw
                // InvalidCastException, so each value is unboxed to long and then narrowed. The
                // narrowing is unchecked by default, so a value outside the int range wraps
                // instead of failing.
                this.id = (int)(long)kvp.Value;
            }
            else if (kvp.Key == "script")
            {
                this.script = (string)kvp.Value;
            }
            else if (kvp.Key == "speakerID")
            {
                this.speakerID = (int)(long)kvp.Value;
            }
            else if (kvp.Key == "speakerName")
            {
                this.speakerName = (string)kvp.Value;
            }
            else if (kvp.Key == "serverNPCID")
            {
                // The JSON key "serverNPCID" fills the npcID field.
                this.npcID = (int)(long)kvp.Value;
            }
            else if (kvp.Key == "characterSaid")
            {
                this.characterSaid = (string)kvp.Value;
            }
            else if (kvp.Key == "emotionID")
            {
                this.emotionID = (int)(long)kvp.Value;
            }
            else if(kvp.Key == "playerEmotionID")
            {
                this.playerEmotionID = (int)(long)kvp.Value;
            }
            else if (kvp.Key == "followUps")
            {
                // The value maps id strings to field dictionaries; for example {"3": {"choice":
                // "...", "closeConvo": true}} gives one FollowUp with id 3. int.Parse throws
                // FormatException on a key that is not a whole number.
                foreach (KeyValuePair<string, object> followUpRow in (Dictionary<string, object>)kvp.Value)
                {
                    FollowUp followUp = new FollowUp();
                    followUp.id = int.Parse(followUpRow.Key);
                    foreach (KeyValuePair<string, object> followUpValue in (Dictionary<string, object>)followUpRow.Value)
                    {
                        
                        // Each key matches at most one of these separate tests, so they behave
                        // like an else-if chain; keys that are absent leave that FollowUp field
                        // unset.
                        if (followUpValue.Key == "choice")
                        {
                            followUp.choice = (string)followUpValue.Value;
                        }

                        if (followUpValue.Key == "script")
                        {
                            followUp.script = (string)followUpValue.Value;
                        }

                        if (followUpValue.Key == "awardedRighteous")
                        {
                            followUp.awardedRighteous = (int)(long)followUpValue.Value;
                        }

                        if (followUpValue.Key == "awardedNefarious")
                        {
                            followUp.awardedNefarious = (int)(long)followUpValue.Value;
                        }

                        if (followUpValue.Key == "awardedAction")
                        {
                            followUp.awardedAction = (int)(long)followUpValue.Value;
                        }

                        if (followUpValue.Key == "awardedOrder")
                        {
                            followUp.awardedOrder = (int)(long)followUpValue.Value;
                        }

                        if (followUpValue.Key == "closeConvo")
                        {
                            // JSON true and false come back as boxed bool, so a direct cast works;
                            // any other type here throws InvalidCastException.
                            followUp.closeConvo = (bool)followUpValue.Value;
                        }

                        if (followUpValue.Key == "showStoreUI")
                        {
                            followUp.showStoreUI = (bool)followUpValue.Value;
                        }

                        if (followUpValue.Key == "showBankUI")
                        {
                            followUp.showBankUI = (bool)followUpValue.Value;
                        }

                        if (followUpValue.Key == "showOverflowUI")
                        {
                            followUp.showOverflowUI = (bool)followUpValue.Value;
                        }

                        if (followUpValue.Key == "emotionID")
                        {
                            followUp.emotionID = (int)(long)followUpValue.Value;
                        }
                    }
                    // The list is never cleared, so calling PopulateFromDict twice on the same
                    // object adds the follow-ups a second time.
                    this.followUps.Add(followUp);
                }
            }
        }
    }
}

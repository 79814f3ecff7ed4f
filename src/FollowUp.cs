/// <summary>
/// Serializable data for one conversation follow-up choice: id, text, reply script, award values,
/// emotion id and UI flags.
/// </summary>
[System.Serializable]
public class FollowUp
{
    public int id;
    public string choice;
    public string script;
    public int awardedRighteous;
    public int awardedNefarious;
    public int awardedAction;
    public int awardedOrder;
    public bool closeConvo;
    public bool showStoreUI;
    public bool showBankUI;
    public bool showOverflowUI;
    public int emotionID;
}

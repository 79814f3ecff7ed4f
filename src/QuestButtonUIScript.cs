/*
 * Backs one button in the quest list: Setup writes the quest name, prefixed "<Complete>" when
 * finished. ShowQuest hands the quest to the shared QuestUIScript for display. Both calls also set
 * the shared drop button: disabled with "Cannot Drop Story Quests" for typeID 1, enabled
 * otherwise. Because each Setup call changes that shared button, it ends up matching the last
 * quest button built.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestButtonUIScript : MonoBehaviour
{
    public Quest quest;
    public Text questNameText;

    public void Setup()
    {
        // The leading spaces indent the name inside the button.
        if(quest.completed)
            questNameText.text = "   <Complete>" + quest.name;
        else
            questNameText.text = "   " + quest.name;

        ShowHideDropQuestButton();
    }

    public void ShowQuest()
    {
        QuestUIScript.current.ShowQuest(quest);
        ShowHideDropQuestButton();
    }

    void ShowHideDropQuestButton()
    {
        // Type 1 is the story type, the same one QuestUIScript lists first.
        if(quest.typeID == 1)
        {
            QuestUIScript.current.dropQuestButton.interactable = false;
            QuestUIScript.current.dropQuestButtonText.text = "Cannot Drop Story Quests";
        }
        else
        {
            QuestUIScript.current.dropQuestButton.interactable = true;
            QuestUIScript.current.dropQuestButtonText.text = "Drop Quest";
        }
    }
}

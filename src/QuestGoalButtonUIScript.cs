/*
 * Backs one goal button: Setup marks the goal completed when its count equals its target, then
 * shows either "<Complete>" and the name, or the name with progress such as "Kill wolves 3/5".
 * ShowGoal passes the goal to QuestUIScript for its detail text.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestGoalButtonUIScript : MonoBehaviour
{
    public QuestGoal goal;
    public Text goalNameText;

    public void Setup()
    {
        // Only an exact match marks the goal completed; this never sets completed back to false,
        // and a count past the target does not trigger it.
        if (goal.numberCompleted == goal.amount)
            goal.completed = true;
        if(goal.completed)
            goalNameText.text = "   <Complete>" + goal.name;
        else
            goalNameText.text = "   " + goal.name + " " + goal.numberCompleted + "/" + goal.amount;
    }

    public void ShowGoal()
    {
        QuestUIScript.current.ShowGoal(goal);
    }
}

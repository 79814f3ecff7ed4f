/*
 * A client-side quest with its goals. Fields are filled from a parsed server dictionary, including
 * nested goals keyed by id. The description is asked for separately with a qloaddesc command, and
 * the loaded flag records whether a description has arrived. Completing a quest clears its goals,
 * resets loaded, shows an alert, refreshes an open quest panel and clears a matching waypoint
 * beacon.
 */
using UnityEngine;
using System.Collections.Generic;

public class Quest
{

	public const int _storyQuest = 1;
	public const int _sideQuest = 2;
	public const int _skillQuest = 3;

	private readonly object _goalsLock = new object();
	public int id;
	public string name;
	public string description;
	public int typeID;
	public int level;
	public List<QuestGoal> questGoals = new List<QuestGoal>();
	public bool completed;
	public bool loaded;


	public void PopulateFromDict(Dictionary<string, object> questDict)
	{
		foreach (var key in questDict)
		{
			switch (key.Key)
			{
				case "id":
					// MiniJSON boxes whole numbers as long, so the value is unboxed as long and
					// then narrowed; a direct int cast would throw.
					id = (int)(long)key.Value;
					break;
				case "name":
					name = (string)key.Value;
					break;
				case "complete":
					completed = (bool)key.Value;
					break;
				case "description":
					description = (string)key.Value;
					// loaded becomes true only when a description arrives, so a dictionary without
					// one leaves it unchanged.
					loaded = true;
					break;
				case "typeID":
					typeID = (int)(long)key.Value;
					break;
				case "level":
					level = (int)(long)key.Value;
					break;
				case "questGoals":
					lock(_goalsLock)
					{
						// Goals are appended without clearing, so feeding the same goals twice
						// adds duplicates; each key is parsed as the goal id, and an id entry
						// inside the goal overrides it.
						foreach (var goalItem in (Dictionary<string, object>)key.Value)
						{
							QuestGoal goal = new QuestGoal();
							goal.id = int.Parse(goalItem.Key);

							goal.PopulateFromDict((Dictionary<string, object>)goalItem.Value);
							questGoals.Add(goal);
						}
					}
					break;
				default:
					Debug.LogWarning("Quest.PopulateFromDict had unexpected key: " + key.Key);
					break;
			}
		}
		Debug.Log("Quest->PopulateFromDict: Added quest: " + name);
	}

	public void CompleteAllGoals()
	{
		lock(_goalsLock)
		{
			foreach (QuestGoal goal in questGoals)
			{
				goal.completed = true;
			}
		}
	}

	public void Complete()
	{
		completed = true;
		// Goals are dropped and loaded reset, so the quest holds neither goals nor a fresh
		// description afterwards.
		questGoals.Clear();
		loaded = false;
		UI.current.SlideInAlert(3, "Quest Completed", name);
		if (UI.current.questPanel.activeInHierarchy)
		{
			QuestUIScript.current.Reset();
		}
		// With no waypoint the left side becomes 0, so the beacon is cleared in that case only for
		// a quest whose id is 0.
		if ((Hero.current.waypoint?.questID ?? 0) == id)
		{
			UI.current.ClearWaypointBeacon();
		}
	}

	public void LoadFromServer()
	{
		SendQuestDescriptionLoadCommand();
	}
	
	private void SendQuestDescriptionLoadCommand()
	{
		Dictionary<string, object> clientDict = new Dictionary<string, object>();
		clientDict.Add("command", "qloaddesc");
		clientDict.Add("questID", id);

		string clientDictSerialized = MiniJSON.Json.Serialize(clientDict);

		try
		{
			// Only the request is sent here; no reply is read, and any exception is logged rather
			// than passed to the caller.
			CommandComm.WriteLine(clientDictSerialized);
		}
		catch(System.Exception e)
		{
			Debug.Log("Quest->SendQuestDescriptionLoadCommand: Exception: " + e);
		}
	}
}

/*
 * One goal of a quest, filled key by key from a parsed server dictionary. Complete marks it done,
 * sets the count to the required amount, shows an alert and clears the waypoint beacon when the
 * hero's waypoint points at this goal.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestGoal
{
	public int id;
	public string name;
	public string description;
	public int amount;
	public int numberCompleted;
	public bool completed;
	public int questID;
	public int waypointZoneID;
	public float waypointX;
	public float waypointY;
	public int objectiveNPCID;
	public int turnInNPCID;

	public void Complete()
	{
		completed = true;
		// Setting the count to amount makes progress show as full, for example 5 of 5.
		numberCompleted = amount;
		UI.current.SlideInAlert(3, "Quest Goal Completed", name);
		// With no waypoint the left side becomes 0, so a goal whose id is 0 still clears the
		// beacon.
		if ((Hero.current.waypoint?.goalID ?? 0) == id)
		{
			UI.current.ClearWaypointBeacon();
		}
	}

	public QuestGoal PopulateFromDict(Dictionary<string, object> goalDict)
	{
		foreach (var key in goalDict)
		{
			switch (key.Key)
			{
				case "id":
					id = (int)(long)key.Value;
					break;
				case "name":
					name = (string)key.Value;
					break;
				case "description":
					description = (string)key.Value;
					break;
				case "amount":
					amount = (int)(long)key.Value;
					break;
				case "numberCompleted":
					numberCompleted = (int)(long)key.Value;
					break;
				case "completed":
					completed = (bool)key.Value;
					break;
				case "questID":
					questID = (int)(long)key.Value;
					break;
				case "waypointZoneID":
					waypointZoneID = (int)(long)key.Value;
					break;
				case "waypointX":
					// MiniJSON gives fractional numbers as double, so the value is unboxed as
					// double before narrowing to float; a whole number sent here would arrive as
					// long and make this cast throw.
					waypointX = (float)(double)key.Value;
					break;
				case "waypointY":
					waypointY = (float)(double)key.Value;
					break;
				case "objectiveNPCID":
					objectiveNPCID = (int)(long)key.Value;
					break;
				case "turnInNPCID":
					turnInNPCID = (int)(long)key.Value;
					break;
				default:
					Debug.LogError("QuestGoal.PopulateFromDict received an unknown key value: " + key.Key);
					break;
			}
		}
		Debug.Log("QuestGoal.PopulateFromDict: Added goal: " + name);
		// Returns the same instance so the call can be chained after construction.
		return this;
	}
}

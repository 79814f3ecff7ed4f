using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Zone goal entry in the current zone panel: the goal's id, its title, description and status.
/// </summary>
public class ZoneGoalScript : MonoBehaviour
{
    public int id;
    public Text title;
    public Text description;
    public Text status;
}

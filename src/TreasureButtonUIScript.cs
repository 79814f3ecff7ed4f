/*
 * Labels one treasure list button with the treasure's name, marked when it is already claimed, and
 * on press shows that treasure in the shared treasure panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureButtonUIScript : MonoBehaviour
{
    public Treasure treasure;
    public Text treasureNameText;

    /// <summary>
    /// The treasure field has to be assigned first, because the label is built from its claimed
    /// flag and name.
    /// </summary>
    public void Setup()
    {
        // write the Treasure name into the button.
        if (treasure.treasureClaimed)
        {
            treasureNameText.text = "   <Claimed>" + treasure.name;
        }
        else
        {
            treasureNameText.text = "   " + treasure.name;
        }
    }

    public void ShowTreasure()
    {
        TreasureUIScript.current.ShowTreasure(treasure);
    }
}

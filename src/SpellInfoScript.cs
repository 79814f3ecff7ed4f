/*
 * Data component holding a spell ID, its bar label, a cast type and which targets it allows.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpellInfoScript : MonoBehaviour
{
    public int spellID;
    public string spellBarText;
    public int castType;

    public bool castOnEnemy = false;
    public bool castOnPlayer = false;
    public bool castOnSelf = false;
}

/*
 * Automated play loop. While enabled, each physics tick selects the nearest enemy if nothing is
 * selected, moves the hero toward it, and casts the highest-numbered ready spell-bar spell. All
 * state it reads lives on Hero.current, and ToggleTestMode switches the loop on and off through
 * the singleton held in current.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TestMode: MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the last instance to awake.
    /// </summary>
    public static TestMode current;

    public bool modeEnabled;

    private void Awake()
    {
        current = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate()
    {

        // Both guards run before the try block, so a tick with no hero ends here without any log.
        if (!modeEnabled) return;
        if (Hero.current == null) return;


        // Any exception in a tick is logged and swallowed, and the next FixedUpdate tries again
        // from the start.
        try
        {

            // If no target, select nearest
            if(Hero.current.selectedGameObject == null)
            {
                SelectScript.current.SelectNearestEnemy();
            }

            // If still no target, exit - no enemies nearby
            if(Hero.current.selectedGameObject == null)
            {
                Debug.Log("TestMode.FixedUpdate: Unable to find target, returning");
                return;
            }

            // Close on target to approx melee dist
            CloseHeroOnTarget();

            // Cast appropriate spell
            CastBestSpell();
        }
        catch (Exception ex)
        {
            Debug.Log("TestMode.FixedUpdate: Exception: " + ex);
        }
    }

    void CastBestSpell()
    {
        // Nothing to cast at, or still on global cooldown
        if (Hero.current.selectedGameObject == null) return;
        // At most one spell is cast per tick, and none while the global cooldown is above zero.
        // Slots are tried from 6 down to 1. A slot id of 0 counts as empty, and a slot is skipped
        // while its spell's cooldown is above zero. Example: if slot 6 is empty and slot 5 is
        // cooling down, slot 4 is cast if it is ready.
        if (Hero.current.globalCooldown > 0) return;

        // Cast spell in priority of 6-5-4-3-2-1
        // Some spells self cast, so can't test this for buffs
        if(Hero.current.sb6SpellId > 0 && Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb6SpellId).cooldownID) <= 0)
        {
            Hero.current.CastFromButton(6);
        }
        else if(Hero.current.sb5SpellId > 0 && Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb5SpellId).cooldownID) <= 0)
        {
            Hero.current.CastFromButton(5);
        }
        else if (Hero.current.sb4SpellId > 0 && Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb4SpellId).cooldownID) <= 0)
        {
            Hero.current.CastFromButton(4);
        }
        else if (Hero.current.sb3SpellId > 0 && Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb3SpellId).cooldownID) <= 0)
        {
            Hero.current.CastFromButton(3);
        }
        else if (Hero.current.sb2SpellId > 0 && Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb2SpellId).cooldownID) <= 0)
        {
            Hero.current.CastFromButton(2);
        }
        else if (Hero.current.sb1SpellId > 0 && Hero.current.GetSpellCooldown(Spell.Get(Hero.current.sb1SpellId).cooldownID) <= 0)
        {
            Hero.current.CastFromButton(1);
        }
    }

    public void ToggleTestMode(bool enabled)
    {
        modeEnabled = enabled;
    }

    /// <summary>
    /// Move player toward target
    /// </summary>
    public void CloseHeroOnTarget()
    {
        if (Hero.current.selectedGameObject == null) return;

        float distX = Math.Abs(Hero.current.transform.position.x - Hero.current.selectedGameObject.transform.position.x);
        float distY = Math.Abs(Hero.current.transform.position.y - Hero.current.selectedGameObject.transform.position.y);


        float sizeX = Hero.current.gameObject.GetComponent<Renderer>().bounds.size.x;
        float sizeY = Hero.current.gameObject.GetComponent<Renderer>().bounds.size.y;

        float foo = Math.Abs((Time.deltaTime * PlayerMobility.current.speed) - sizeX);
        float bar = Math.Abs((Time.deltaTime * PlayerMobility.current.speed) - sizeY);

        // The step length is speed times Time.deltaTime, which inside FixedUpdate is the fixed
        // timestep. With speed 5 and a 0.02 s step, the hero moves 0.1 units per tick. MoveTowards
        // caps the step, so the hero never passes the target's position.
        Hero.current.transform.position = Vector3.MoveTowards(Hero.current.transform.position, Hero.current.selectedGameObject.transform.position, Time.deltaTime * PlayerMobility.current.speed);

    }
}

/*
 * Defines a diagnostic spell that reports distance and facing between the caster and its target.
 * CanCast only needs a selected object. Cast sends a targeted cast, then measures the gap two ways
 * plus the angle and two facing checks. It shows distance and angle in an alert and logs all of
 * the results. No local effect is spawned.
 */
using UnityEngine;
using System.Numerics;

public class RangeFinder : Spell {
    public const int _spellTypeID = 9999;
    public const int _baseDuration = 0;  
    public const string _description = "Development Spell:  Shows distance between player and selected object.";

    public RangeFinder() {
        name = "Range Finder";
        spellTypeID = _spellTypeID;
        description = _description;
        doTDuration = _baseDuration;
        // The class list holds the spell's own type ID, not a SpellClasses value.
        spellClasses = new int[] { _spellTypeID };
    }

    public override bool CanCast(Hero hero) {
        // Tests the hero's selection, not the spell's target field; Cast still checks target for
        // null on its own.
        if (Hero.current.selectedGameObject != null) {
            return true;
        }
        UI.current.Alert("You must select a target to check range to it.");
        return false;
    }

    public override void Cast() {
        if (target != null) {
            SendTargetedCastToServer();

            Inhabitant sourceInh = source.GetComponent<Inhabitant>();
            Inhabitant targetInh = target.GetComponent<Inhabitant>();

            // Takes two measures: Distance.GetPrecise on the inhabitants, and the straight-line
            // distance between transform positions, which includes any z offset.
            float preciseDistance = Distance.GetPrecise(sourceInh, targetInh);
            float vectorDistance = UnityEngine.Vector3.Distance(source.transform.position, target.transform.position);
            float angleToTarget = Angle.GetAngle(sourceInh, targetInh);

            bool withinFront90 = Angle.CheckWithin90(sourceInh, targetInh);
            bool withinFront180 = Angle.CheckWithin180(sourceInh, targetInh);

            // Both distances are rounded to 2 decimals in the alert, while the angle is shown
            // unrounded.
            UI.current.Alert("Distance to target: " + System.Math.Round(preciseDistance, 2).ToString() + " m, by vector " + System.Math.Round(vectorDistance, 2) + " m, angle " + angleToTarget.ToString() + " degrees");

            Debug.Log("Distance to target: " + System.Math.Round(vectorDistance, 2).ToString() + " meters");
            Debug.Log("Vector Distance to target: " + System.Math.Round(preciseDistance, 2).ToString() + " meters");
            Debug.Log("Angle to target: " + System.Math.Round(angleToTarget, 2).ToString() + " degrees");
            // The facing index is turned into a compass name for the log line.
            Debug.Log("RangeFinder->Cast: Facing " + Compass.direction[sourceInh.facing] + " within 90 degrees of " + targetInh.inhabitantName + ": " + withinFront90.ToString());
            Debug.Log("RangeFinder->Cast: Facing " + Compass.direction[sourceInh.facing] + " within 180 degrees of " + targetInh.inhabitantName + ": " + withinFront180.ToString());
        } else {
            Debug.Log("RangeFinder->Cast: Can't get get distance to nothing");
        }
    }

    public override void CastOnClient(bool heros) {
        
    }
}

/*
 * Gives the direction between two inhabitants' rendered centers as an angle in degrees and tests
 * whether a target is in front of the source. GetAngle measures the vector from the target's
 * renderer bounds center to the source's. CheckWithin180 and CheckWithin90 turn source.facing into
 * a compass string through Compass.direction and test that angle against a half-plane or a
 * 90-degree sector for that direction.
 */
using UnityEngine;

public class Angle {
    public static float GetAngle(Inhabitant source, Inhabitant target) {
        Transform sourceTransform = source.transform;
        Transform targetTransform = target.transform;
        
        float dx = sourceTransform.GetComponent<Renderer>().bounds.center.x - targetTransform.GetComponent<Renderer>().bounds.center.x;
        float dy = sourceTransform.GetComponent<Renderer>().bounds.center.y - targetTransform.GetComponent<Renderer>().bounds.center.y;

        // Atan only covers -90 to 90, so the quadrant is fixed below. Centers that coincide give
        // 0/0, a NaN angle, for which every range test fails.
        float slope = dy / dx;
        float angleRadians = (float)System.Math.Atan(slope);
        float angleDegrees = angleRadians * 180/(float)System.Math.PI;
        
        // Corrections map the result onto 0 up to 360. Example: source at (0,0), target at (1,1)
        // gives dx = -1, dy = -1, atan(1) = 45, and the both-negative branch makes it 225.
        if (dy >= 0 && dx < 0) {
            angleDegrees += 180;
        } else if (dy < 0 && dx < 0) {
            angleDegrees += 180;
        } else if (dy < 0 && dx >= 0) {
            angleDegrees += 360;
        }        

        return angleDegrees ;
    }

    public static bool CheckWithin180(Inhabitant source, Inhabitant target) {
        float angle = GetAngle(source, target);
        // With the angle pointing from target to source, facing n accepts 180 to 360, where the
        // source is below the target. Each facing turns the range by 45 degrees; an unmatched
        // string returns false.
        string facing = Compass.direction[source.facing];
        if (facing == "n") {
            if (angle >= 180) {
                return true;
            }
        } else if (facing == "ne") {
            if (angle >= 135 && angle <= 315) {
                return true;
            }
        } else if (facing == "e") {
            if (angle >= 90 && angle <= 270) {
                return true;
            }
        } else if (facing == "se") {
            if (angle >= 45 && angle <= 225) {
                return true;
            }
        } else if (facing == "s") {
            if (angle <= 180) {
                return true;
            }
        } else if (facing == "sw") {
            if (angle >= 315 || angle <= 135) {
                return true;
            }
        } else if (facing == "w") {
            if (angle >= 270 || angle <= 90) {
                return true;
            }
        } else if (facing == "nw") {
            if (angle >= 225 || angle <= 45) {
                return true;
            }
        }
        return false;
    }

    public static bool CheckWithin90(Inhabitant source, Inhabitant target) {
        // Narrower test: a 90-degree sector centered opposite the facing, so for n it is 225 to
        // 315, around 270. The example angle 225 passes for n, ne and e and fails for the rest.
        double angle = GetAngle(source, target);
        string facing = Compass.direction[source.facing];
        if (facing == "n") {
            if (angle >= 225 && angle <= 315) {
                return true;
            }
        } else if (facing == "ne") {
            if (angle >= 180 && angle <= 270) {
                return true;
            }
        } else if (facing == "e") {
            if (angle >= 135 && angle <= 225) {
                return true;
            }
        } else if (facing == "se") {
            if (angle >= 90 && angle <= 180) {
                return true;
            }
        } else if (facing == "s") {
            if (angle >= 45 && angle <= 135) {
                return true;
            }
        } else if (facing == "sw") {
            if (angle <= 90) {
                return true;
            }
        } else if (facing == "w") {
            if (angle >= 315 || angle <= 45) {
                return true;
            }
        } else if (facing == "nw") {
            if (angle >= 270) {
                return true;
            }
        }
        return false;
    }
}

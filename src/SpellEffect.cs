using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Base for client-side spell visuals. Subclasses call one of the movement or timer helpers every
/// tick and override CastOnHit or ActionOnEnd for extra behaviour.
/// </summary>
public class SpellEffect : MonoBehaviour {
    public const float _minSpellEffectTime = 0.1f;

	public Spell spell;

	// Material properties
	public GameObject source;
	public GameObject target;
	public GameObject hitEffect;
    
    public bool heros = false;

	// Cast rules
	public float startTime;  // The timestamp from the original cast attempt. Subsequent spell effects will trail the original
	public float speed = 1f;

    // Identification
	public long spellID;
    public int spellTypeID;
    public int cooldown;

    // Sounds
    public bool sexCastSound = false;
	public AudioClip castSound;
    public AudioClip castSoundFemale;
	public AudioClip hitSound;

	// Spell duration
	public float duration;
    public float timeRemaining;
	public bool timerStarted;

	// Animation Properties
	public bool animated = false;
	public float hitAoEScale = 1f;

	// Animation component references
	public Animator animator;

    // When targeted spells come close to target, should they be destroyed
    public bool destroyOnHit = true;

	// During some casts, layers are set to the front or back (e.g. our month spell standing in front of an enemy)
	// This stores the previous layer, so that the layer can be restored.
	public string previousMajorLayer;

    public DateTime lastTick;

	public bool hit = false;

	public bool effectOnHit = false;

    // General functions used by multiple spells:
    public void PlayCastSound(Vector3 position) {
        if (!ZoneManager.current.zoneScript.muteSpellSounds) {
            if (sexCastSound && Hero.current.sex == "f") {
                AudioSource.PlayClipAtPoint(castSoundFemale, position);
            } else { 
                AudioSource.PlayClipAtPoint(castSound, position, 1f);
            }
        }
    }

    public void PlayHitSound(Vector3 position) {
        if (!ZoneManager.current.zoneScript.muteSpellSounds) {
            AudioSource.PlayClipAtPoint(hitSound, position);
        }
    }

    // Culling finished effects
    public void Appear() {
        // Counts down on wall-clock time (DateTime.UtcNow), not Time.deltaTime, so the timer keeps
        // running whatever the time scale is. For example, timeRemaining 0.1 with ticks 0.02 s
        // apart drops to 0.08, and so on, until the remainder is no more than the delta and the
        // effect ends.
        if (timerStarted) {
            // Calculate the amount of time since the last frame
            // subtract that time from the timeRemaining
            double delta = (DateTime.UtcNow - lastTick).TotalSeconds;

            // A timer started at zero or less never ends through this path. Only a positive
            // remaining time counts down.
            if (timeRemaining > 0) {
                if (timeRemaining <= delta) {
                    EndAppear();
                } else {
                    timeRemaining = (float) (timeRemaining - delta);
                }
            }

            // Reset on every call so the next delta measures only the time since this tick.
            lastTick = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// ActionOnEnd runs before Destroy so overrides can still read this effect's fields.
    /// </summary>
    public virtual void EndAppear() {
        ActionOnEnd();
        Destroy(gameObject);
    }

    // A projectile set to close in on a target:
   public void CloseOnTarget() {
        // The target must carry an Inhabitant and be alive. Otherwise the projectile is removed
        // instead of flying on.
        if ((target != null) && (target.GetComponent<Inhabitant>() != null) && target.GetComponent<Inhabitant>().alive) {
            float deltaX = Mathf.Abs(transform.position.x - target.transform.position.x);
            float deltaY = Mathf.Abs(transform.position.y - target.transform.position.y);

            // A hit counts when the effect is within one step's travel on both axes, which is a
            // square test, not a radius. With speed 10 and a 0.02 s step that is 0.2 units on each
            // axis.
            if ((deltaX <= (Time.deltaTime * speed)) && (deltaY <= (Time.deltaTime * speed)) && hit == false) {
                hit = true;
                if (hitSound != null) {
                    AudioSource.PlayClipAtPoint(hitSound, transform.position);
                }

                if (effectOnHit) {
                    CastOnHit();
                }

                if (destroyOnHit) {
                    Destroy(gameObject);
                }
            }
            
            // This still runs in the same frame after Destroy, because Unity defers destruction to
            // the end of the frame.
            float[] newCoords = MoveTowards(transform.position.x, transform.position.y, target.transform.position.x, target.transform.position.y, Time.deltaTime * speed);
            transform.position = new Vector2(newCoords[0], newCoords[1]);
        } else {
            Destroy(gameObject);
        }
    }

    // For moving the position of a SpellEffect towards a set of coordinates
    protected void CloseOnCoords(float closeOnX, float closeOnY) {
        float deltaX = Mathf.Abs(transform.position.x - closeOnX);
        float deltaY = Mathf.Abs(transform.position.y - closeOnY);

        // The hit flag makes the hit sound and CastOnHit fire only once when destroyOnHit is false
        // and the effect stays parked at the coordinates.
        if ((deltaX <= (Time.deltaTime * speed)) && (deltaY <= (Time.deltaTime * speed)) && hit == false) {
            hit = true;
            if (hitSound != null) {                
                AudioSource.PlayClipAtPoint(hitSound, transform.position);
            }
            
            if (effectOnHit) {
                Debug.Log("SpellEffect.CloseOnCoords: Effect has secondary effect on hit, casting.");
                CastOnHit();
            } else {
                Debug.Log("SpellEffect.CloseOnCoords: NO effect after hit.");
            }

            if (destroyOnHit) {
                Destroy(gameObject);
            }
        }

        float[] newCoords = MoveTowards(transform.position.x, transform.position.y, closeOnX, closeOnY, Time.deltaTime * speed);
        transform.position = new Vector2(newCoords[0], newCoords[1]);
    }

    // Uses simple ratios to calculate a new position between points from and to, t units away. 
    // Returns an array of size 2, where index [0] represents the X value, index [1] represents the Y value
    public float[] MoveTowards(float fromX, float fromY, float toX, float toY, float t) {
        float toXNew, toYNew;
        float deltaX = fromX - toX;
        float deltaY = fromY - toY;
        float absDeltaX = Mathf.Abs(deltaX);
        float absDeltaY = Mathf.Abs(deltaY);

        // Determine dx and dy.
        if (absDeltaX > absDeltaY) {
            if (absDeltaX <= t) {
                toXNew = toX;
                toYNew = toY;
            } else {
                toXNew = (deltaX > 0) ? fromX - t : fromX + t;
                float dy = t * absDeltaY / absDeltaX;
                toYNew = (deltaY > 0) ? fromY - dy : fromY + dy;
            }
        } else {
            if (absDeltaY <= t) {
                toXNew = toX;
                toYNew = toY;
            } else {
                toYNew = (deltaY > 0) ? fromY - t : fromY + t;
                float dx = t * absDeltaX / absDeltaY;
                toXNew = (deltaX > 0) ? fromX - dx : fromX + dx;
            }
        }

        return new float[] {toXNew, toYNew};
    }

    // For moving a GameObject's position towards a target. Defers start position to the game object.
    // Expected use: weapon projectiles / ranged effects
    public void CloseSourceOnTarget() {
        // Moves the caster itself rather than this effect. Half of each renderer's size is
        // subtracted so the move stops when the edges meet, not the centres. Both objects need a
        // Renderer.
        if (source && target) {
            // Use the renderer size for more accurate approximation
            float targetBuffer = target.GetComponent<Renderer>().bounds.size.x / 2;
            float targetHeightBuffer = target.GetComponent<Renderer>().bounds.size.y / 2;
            float sourceBuffer = source.GetComponent<Renderer>().bounds.size.x / 2;
            float sourceHeightBuffer = source.GetComponent<Renderer>().bounds.size.y / 2;

            float deltaX = Mathf.Abs(source.transform.position.x - target.transform.position.x);
            float deltaY = Mathf.Abs(source.transform.position.y - target.transform.position.y);

            // Buffer camera rotation grappling:
            deltaX = deltaX - (targetBuffer + sourceBuffer);
            // The gaps go negative when the renderers overlap, and that still counts as a hit.
            deltaY = deltaY - (targetHeightBuffer + sourceHeightBuffer);

            // Buffer projectile movement:
            float projectileMovementBuffer = Time.deltaTime * speed;
            float projectileHeightMovementBuffer = Time.deltaTime * speed;

            if ((deltaX <= projectileMovementBuffer) && (deltaY <= (projectileHeightMovementBuffer))) {
                hit = true;
                if (hitSound != null) {
                    AudioSource.PlayClipAtPoint(hitSound, source.transform.position);
                }
                if (effectOnHit) {
                    Debug.Log("SpellEffect->CloseSourceOnTarget: Effect has secondary effect on hit, casting.");
                    CastOnHit();
                } else {
                    Debug.Log("SpellEffect->CloseSourceOnTarget: NO effect after hit.");
                }
                bool isHero = source.GetComponent<Inhabitant>().isHero;

                // Cleared before destruction so the caster is released from the spell-driven move.
                source.GetComponent<Inhabitant>().spellMoving = false;
                Destroy(gameObject);
            }

            // Unity's MoveTowards limits the straight-line distance to t, unlike the axis-based
            // MoveTowards above.
            source.transform.position = Vector3.MoveTowards(source.transform.position, target.transform.position, Time.deltaTime * speed);
        } else {
            // If the target or the source dies during the effect, don't throw a ref error. Just destroy it and carry on.
            if (source) {
                // When the target is gone the caster is released here too, so it is never left
                // flagged as moving.
                source.GetComponent<Inhabitant>().spellMoving = false;
            }
            Destroy(gameObject);
        }
    }

    // Used to keep an object in relatively the same position so long as a target exists.
    public void Follow(GameObject obj, Vector3 offset) {
        if (obj != null) {
            transform.position = obj.transform.position + offset;
        } else {
            Destroy(gameObject);
        }
    }

    // Have an object face its current target:
    public void FaceTarget() {
        // Needs a Renderer on the target. Aims at its bounds centre, not its pivot.
        if (target != null) {
            Renderer targetRenderer = target.transform.GetComponent<Renderer>();
            FaceCoords(targetRenderer.bounds.center.x, targetRenderer.bounds.center.y);
        }
    }

    // Have an object face coordinates
    public void FaceCoords(float faceX, float faceY) {
        Transform current = transform;
        
        float deltaH = current.GetComponent<Renderer>().bounds.center.x - faceX;
        float deltaV = current.GetComponent<Renderer>().bounds.center.y - faceY;

        // Atan only returns -90..90. The quadrant corrections below map the result onto 0..360. If
        // both deltas are zero the angle is NaN, no branch matches, and the facing is left
        // unchanged.
        float angle = Mathf.Atan(deltaV / deltaH);
        angle = angle * Mathf.Rad2Deg;

        if (deltaV >= 0 && deltaH < 0) {
            angle = angle + 180;
        } else if (deltaV < 0 && deltaH < 0) {
            angle = angle + 180;
        } else if (deltaV < 0 && deltaH >= 0) {
            angle = angle + 360;
        }

        // Eight 45-degree sectors centred on multiples of 45. Each one maps to a SetFacing
        // direction.
        if (angle >= 337.5f || angle < 22.5) {
            SetFacing(6);
        } else if (angle >= 22.5f && angle < 67.5f) {
            SetFacing(5);
        } else if (angle >= 67.5f && angle < 112.5f) {
            SetFacing(4);
        } else if (angle >= 112.5f && angle < 157.5f) {
            SetFacing(3);
        } else if (angle >= 157.5f && angle < 202.5f) {
            SetFacing(2);
        } else if (angle >= 202.5f && angle < 247.5f) {
            SetFacing(1);
        } else if (angle >= 247.5f && angle < 292.5f) {
            SetFacing(0);
        } else if (angle >= 292.5f && angle < 337.5f) {
            SetFacing(7);
        }
    }

    // For having spell effect objects face a direction.
    public void SetFacing(int direction) {
        float z = 0;

        // Directions 0..7 step z down by 45 degrees at a time. Any other value falls through with
        // z 0.
        switch(direction) {
            case 0:
                z = 0;
                break;
            case 1:
                z = 315;
                break;
            case 2:
                z = 270;
                break;
            case 3:
                z = 225;
                break;
            case 4:
                z = 180;
                break;
            case 5:
                z = 135;
                break;
            case 6:
                z = 90;
                break;
            case 7:
                z = 45;
                break;
        }

        transform.rotation = Quaternion.Euler(0, 0, z);
    }

    // For animations or spells that may draw or paint the player character:
    public void SendToMidground() {
        // Sorting layer names are expected as "Major.Sub". Names without a dot are left alone.
        // previousMajorLayer keeps the major part of the last renderer that actually changed.
        SpriteRenderer[] renderers = gameObject.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer renderer in renderers) {
            string targetSortingLayerName = "Midground";
            string currentSortingLayerName = renderer.sortingLayerName;

            if (currentSortingLayerName.Split('.').Length > 1) {
                if (currentSortingLayerName.Split('.')[0] != targetSortingLayerName) {
                    // Only track previous layer change if it's a full layer change
                    previousMajorLayer = currentSortingLayerName.Split('.')[0];
                }

                // Set the major layer to the provided layer name, but keep the suborder value
                renderer.sortingLayerName = targetSortingLayerName + "." + currentSortingLayerName.Split('.')[1];
            }
        }
    }

    public void SendToForeground() {
        SpriteRenderer[] renderers = gameObject.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer renderer in renderers) {
            string targetSortingLayerName = "Foreground";
            string currentSortingLayerName = renderer.sortingLayerName;

            if (currentSortingLayerName.Split('.').Length > 1) {
                if (currentSortingLayerName.Split('.')[0] != targetSortingLayerName) {
                    // Only track previous layer change if it's a full layer change
                    previousMajorLayer = currentSortingLayerName.Split('.')[0];
                }

                // Set the major layer to the provided layer name, but keep the suborder value
                renderer.sortingLayerName = targetSortingLayerName + "." + currentSortingLayerName.Split('.')[1];
            }
        }
    }

    /// <summary>
    /// Relies on previousMajorLayer having been set by an earlier SendToMidground or
    /// SendToForeground call. The sub-order part is kept.
    /// </summary>
    public void SendToPreviousMajorLayer() {
        SpriteRenderer[] renderers = gameObject.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer renderer in renderers) {
            string currentSortingLayerName = renderer.sortingLayerName;

            if (currentSortingLayerName.Split('.').Length > 1) {
                renderer.sortingLayerName = previousMajorLayer + "." + currentSortingLayerName.Split('.')[1];
            }
        }
    }

	/// <summary>
	/// Hook called from the movement helpers on a hit, before any destroy.
	/// </summary>
	public virtual void CastOnHit() {
		// Default action required to support extension
	}

    /// <summary>
    /// Hook called from EndAppear just before the object is destroyed.
    /// </summary>
    public virtual void ActionOnEnd() {
        // Default action required to support extension
    }
}

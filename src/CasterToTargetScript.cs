/*
 * Moves a spawned spell projectile from the caster toward its target on each physics step, on the
 * client only. Start records the start time, speeds the animator up to 5 and plays the cast sound.
 * FixedUpdate destroys the object once the source or target is gone, or once it comes within 1
 * unit of the target on both axes. On that hit it plays the hit sound and, when effectOnHit is
 * set, calls CastOnHit to spawn the spell's secondary effect at the target.
 */
using UnityEngine;

public class CasterToTargetScript : MonoBehaviour {
	public GameObject source, target;
	public float speed = 1f, range;
	public bool heros;
	private float startTime;
	public long spellId;
	public int spellTypeId;
	public int cooldown;
	public AudioClip castSound, hitSound;
	private Animator animator;
    public bool clientSide = true;

	public Spell spell;
	public bool effectOnHit;
	public GameObject hitEffect;

    public float hitAoEScale = 1.0f;

	// Use this for initialization
	void Start () {
		startTime = Time.time;

		animator = gameObject.GetComponent<Animator>();
		animator.speed = 5f;
		
		if(castSound != null){
			AudioSource.PlayClipAtPoint(castSound, transform.position);
		}
	}
	void FixedUpdate () {
        if (clientSide)
        {
            if (source && target)
            {

                float dx = Mathf.Abs(gameObject.transform.position.x - target.transform.position.x);
                float dy = Mathf.Abs(gameObject.transform.position.y - target.transform.position.y);


                // The hit test is a box, not a circle: the x gap and the y gap must each be at
                // most 1.
                if (dx <= 1.0f && dy <= 1.0f)
                {
                    if (hitSound != null)
                    {
                        AudioSource.PlayClipAtPoint(hitSound, transform.position);
                    }
                    if (effectOnHit)
                    {
                        Debug.Log("CasterToTargetScript->FixedUpdate: Effect has secondary effect on hit, casting.");
                        this.CastOnHit();
                    }
                    else
                    {
                        Debug.Log("CasterToTargetScript->FixedUpdate: NO effect after hit.");
                    }
                    Destroy(gameObject);
                }

                float distance = Vector3.Distance(gameObject.transform.position, target.transform.position);
                // step is the fraction of the remaining distance to cover, so each step moves
                // about speed × deltaTime units. With speed 20, a 0.02 s step and 10 units left,
                // step is 0.04, a move of 0.4.
                float step = (Time.deltaTime * speed) / distance;

                gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, target.transform.position, step);



            }
            else
            {
                Destroy(gameObject);
            }
        }
	}

	/// <summary>
	/// The secondary effect's duration and scale come from the spell. When aoeRange is positive, x
	/// and y scale grow by CalculateAoERange()/aoeRange - 1. A base of 2 computed as 3 adds 0.5, so
	/// a prefab at scale 1 becomes 1.5. With aoeRange 0 the scale is left alone, which also avoids
	/// dividing by it.
	/// </summary>
	private void CastOnHit(){
		this.hitEffect = SpellTypes.current.GetSecondaryEffect(this.spell);
		GameObject obj = (GameObject) MonoBehaviour.Instantiate (this.hitEffect, 
			(Vector2)new Vector2(this.target.transform.position.x, this.target.transform.position.y) , Quaternion.identity);
		
		obj.GetComponent<InstantCastScript>().duration = this.spell.CalculateSpellDuration();
		if (this.spell.aoeRange > 0){
			float changeAoE = (this.spell.CalculateAoERange() / this.spell.aoeRange) - 1;
			Debug.Log("CasterToTargetScript->CastOnHit: InstantAtTarget size scaled by "+((1+changeAoE)*100).ToString()+"%");
			obj.transform.localScale += new Vector3(changeAoE,changeAoE,0);
		}else{
			Debug.Log("CasterToTargetScript->CastOnHit: InstantAtTarget size NOT scaled");
		}	
	}
}

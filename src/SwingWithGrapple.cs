/*
 * An NPC grapple swing that players can never cast, since CanCast always returns false. Cast skips
 * cooldowns and server sends and goes straight to CastOnClient. That method spawns the effect at
 * the source, hands it the spell id, speed and grapple point, then registers it with
 * Communicator.current.
 */
using UnityEngine;

public class SwingWithGrapple : Spell {

	#region Variables
		// Static
			public const int    _spellTypeID 	= 10008;

		// Static Spell Definitions
			public const float  _baseRange          = 100;
			public const float  _speed 				= 20;
			public const string _description 		= "NPC only Swing with Grapple";
	#endregion

	#region Unity Methods
		public SwingWithGrapple() {
			range 		= _baseRange;
			name 		= "Swing With Grapple";
			spellTypeID = _spellTypeID;
			cooldownID 	= _spellTypeID;
			speed 		= _speed;
			isMagic 	= false;
			isPhysical 	= true;
			dotMagic 	= false;
			damages 	= false;
			heals 		= false;
			description = _description;
			spellClasses = new int[]{};
		}
	#endregion

	#region Spell Parent Overrides
		public override bool CanCast(Hero hero) {
			return false;
		}

		public override void Cast() {
			CastOnClient(true);
		}

		public override void CastOnClient(bool heros){
			Debug.LogWarning("SwingWithGrapple.CastOnClient: casting server spell ID: " + spellID);
			GameObject spellEffect = GameObject.Instantiate(SpellTypes.current.GetSpellEffect(spellTypeID), new Vector2(source.transform.position.x, source.transform.position.y), Quaternion.identity);
			SwingWithGrappleEffect effect = spellEffect.GetComponent<SwingWithGrappleEffect>();
			effect.spell = this;
			effect.spellID = spellID;
			effect.heros = heros;
			effect.effectOnHit = effectOnHit;
			effect.source = source;
			effect.speed = speed;
			// The grapple point comes from castToX and castToY, so both must be set before Cast
			// runs.
			effect.grappleX = castToX;
			effect.grappleY = castToY;
			// Registration happens only after every field on the effect has been filled in.
			Communicator.current.AddSpell(effect);
		}
	#endregion
}

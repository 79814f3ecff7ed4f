/*
 * Acts as a scene-wide lookup from numeric spell type ids to effect prefabs. The component
 * registers itself in the static current field during Awake, and spell classes such as
 * SpringOfLife call SpellTypes.current.GetSpellEffect(spellTypeID) to get the prefab they
 * instantiate. Ids fall into bands: 1–63, then a second run at 200–244, 500–506 for the
 * enemy-engaged and on-hit effects, and 9999 plus 10001–10008 for projectiles. GetSecondaryEffect
 * is a separate single-case lookup that takes a Spell instead of an id.
 */
using UnityEngine;

public class SpellTypes: MonoBehaviour
{
	public static SpellTypes current;
	/// <summary>
	/// Prefabs for ids 1–8, in id order; nothing in this class assigns these public fields, so
	/// their values come from Unity's serialization of the component.
	/// </summary>
	public GameObject slash;
	public GameObject precisionStrike;
	public GameObject whirl;
	public GameObject dualWieldBroadswords;
	public GameObject bloodRage;
	public GameObject block;
	public GameObject mock;
    public GameObject shieldSmash;
	
	/// <summary>
	/// Ids 9–15.
	/// </summary>
	public GameObject dive;
    public GameObject steelSkinned;
    public GameObject rush;
    public GameObject slice;
    public GameObject knee;
    public GameObject maneuver;
    public GameObject pressAdvantage;

    /// <summary>
    /// Ids 16–20.
    /// </summary>
    public GameObject shoot;
    public GameObject hobble;
    public GameObject armorPiercing;
    public GameObject scatterShot;
    public GameObject snipe;

    /// <summary>
    /// Ids 21–23; ganbei below is 24.
    /// </summary>
    public GameObject throwvial;
    public GameObject overdose;
    public GameObject contagion;

    public GameObject ganbei;

    /// <summary>
    /// mutate is id 25, while its three follow-ups are ids 61–63, not the next numbers.
    /// </summary>
    public GameObject mutate;
    public GameObject mutateClaw;
    public GameObject mutateBite;
    public GameObject mutatePounce;

	/// <summary>
	/// Ids 26–30.
	/// </summary>
	public GameObject fireball;
    public GameObject engulf;
    public GameObject fireStorm;
    public GameObject phoenix;
    public GameObject hotterThanHot;

    /// <summary>
    /// Ids 31–35, ending the first unbroken run; ids 36–40 have no prefab.
    /// </summary>
    public GameObject gush;
    public GameObject drench;
    public GameObject sirenOfTheSea;
    public GameObject tsunami;
    public GameObject fog;

    /// <summary>
    /// Ids 51–54; declaration order here does not follow id order, since the next groups hold 55,
    /// 41–42 and 43–45.
    /// </summary>
    public GameObject darkPurpose;
    public GameObject treachery;
    public GameObject temptation;
    public GameObject reclamation;

    public GameObject invasion;
    public GameObject innerSurge;
    public GameObject directIntervention;

    public GameObject streamOfLife;
    public GameObject sacredGround;
    public GameObject willOfTheGods;

    /// <summary>
    /// Ids 46–50.
    /// </summary>
    public GameObject fireWhenReady;
    public GameObject itsJustAScratch;
    public GameObject watchHowISoar;
    public GameObject standTogether;
    public GameObject hailToTheKingBaby;

    /// <summary>
    /// Ids 56–57.
    /// </summary>
    public GameObject sneak;
    public GameObject disappear;

    /// <summary>
    /// Start of the 200 band with ids 200–201; the next two groups hold 202–206 and 207–209.
    /// </summary>
    public GameObject challenge;
    public GameObject dualThreat;

    public GameObject raidersShot;
    public GameObject poisonedBlade;
    public GameObject slashAndBurn;
    public GameObject drowningBlade;
    public GameObject slashOfLight;

    public GameObject scythe;
    public GameObject thrillingHeroics;
    public GameObject swiftRetribution;

    /// <summary>
    /// Ids 210–213, plus infectedShieldHit, which is id 502 in the 500 band and not next to its
    /// spell.
    /// </summary>
    public GameObject shieldLaunch;
    public GameObject infectedShield;
    public GameObject infectedShieldHit;
    public GameObject heatShield;
    public GameObject waterProof;

    /// <summary>
    /// Each ...Hit field here belongs to the 500 band: imInvincibleHit is 503 and shieldOfLightHit
    /// 501, while imInvincible, shieldOfLight and revenge are 216, 214 and 215.
    /// </summary>
    public GameObject imInvincible;
    public GameObject imInvincibleHit;
    public GameObject shieldOfLight;
    public GameObject shieldOfLightHit;
    public GameObject revenge;

    /// <summary>
    /// Ids 217–229 in order, with calledShotHit at 504.
    /// </summary>
    public GameObject grapplingHook;
    public GameObject intravenous;
    public GameObject firePit;
    public GameObject sinkhole;
    public GameObject dodgeABullet;
    public GameObject gangrenous;
    public GameObject hitMeAlready;
    public GameObject tranquilizerDart;
    public GameObject flameThrower;
    public GameObject waterCannon;
    public GameObject variablePayload;
    public GameObject boomStick;
    public GameObject calledShot;
    public GameObject calledShotHit;

    /// <summary>
    /// Ids 230–235.
    /// </summary>
    public GameObject fireTonic;
    public GameObject energyDrink;
    public GameObject healingTonic;
    public GameObject infectedMinions;
    public GameObject drinkIt;
    public GameObject steamBlast;
    
    /// <summary>
    /// Ids 236–238, with minionsAblazeHit at 505.
    /// </summary>
    public GameObject purgingFlames;
    public GameObject minionsAblaze;
    public GameObject minionsAblazeHit;
    public GameObject feelTheBurn;

    /// <summary>
    /// Ids 239–244, with darkWaterHit at 506; springOfLife is the prefab the SpringOfLife spell
    /// spawns.
    /// </summary>
    public GameObject springOfLife;
    public GameObject darkWater;
    public GameObject darkWaterHit;
    public GameObject allWashedUp;
    public GameObject lifeAfterDeath;
    public GameObject theDrIsIn;
    public GameObject badToTheBone;

    // Enemy Engaged Spells
    public GameObject retaliate;

    // projectiles
    public GameObject rangeFinder;
    /// <summary>
    /// Ids 10001–10008 in order; rangeFinder above is 9999, and hitPhoenix below is reached only
    /// through GetSecondaryEffect.
    /// </summary>
    public GameObject claw;
    public GameObject bite;
    public GameObject cannonBlast;
    public GameObject callForHelp;
    public GameObject sirenCall;
    public GameObject mindClaw;
    public GameObject lifePrey;
    public GameObject swingWithGrapple;

    // secondary effects
    public GameObject hitPhoenix;

	 /// <summary>
	 /// Every spell class in this document reaches the prefabs through current, so it stays null
	 /// until this Awake has run, and if several SpellTypes components exist the one whose Awake
	 /// runs last wins.
	 /// </summary>
	 void Awake()
     {
			// Static singleton property
			current = this;
	 }

    /// <summary>
    /// Maps a spell type id to its prefab with a plain switch; each spell class passes its own
    /// spellTypeID, so 239 returns springOfLife and 43 returns streamOfLife. Any id without a case,
    /// including 36–40, 58–60, 64–199 and 245–499, returns null, as does a case whose field was
    /// left unassigned, and the callers in this document pass the result straight to
    /// GameObject.Instantiate, which throws on a null original.
    /// </summary>
    public GameObject GetSpellEffect(long spellTypeId) {

        switch (spellTypeId) {
            case 1:
                return slash;
            case 2:
                return precisionStrike;
            case 3:
                return whirl;
            case 4:
                return dualWieldBroadswords;
            case 5:
                return bloodRage;
            case 6:
                return block;
            case 7:
                return mock;
            case 8:
                return shieldSmash;
            case 9:
                return dive;
            case 10:
                return steelSkinned;
            case 11:
                return rush;
            case 12:
                return slice;
            case 13:
                return knee;
            case 14:
                return maneuver;
            case 15:
                return pressAdvantage;
            case 16:
                return shoot;
            case 17:
                return hobble;
            case 18:
                return armorPiercing;
            case 19:
                return scatterShot;
            case 20:
                return snipe;
            case 21:
                return throwvial;
            case 22:
                return overdose;
            case 23:
                return contagion;
            case 24:
                return ganbei;
            case 25:
                return mutate;
            case 26:
                return fireball;
            case 27:
                return engulf;
            case 28:
                return fireStorm;
            case 29:
                return phoenix;
            case 30:
                return hotterThanHot;
            case 31:
                return gush;
            case 32:
                return drench;
            case 33:
                return sirenOfTheSea;
            case 34:
                return tsunami;
            case 35:
                return fog;
            // Ids 36–40 have no case and fall through to default.
            case 41:
                return innerSurge;
            case 42:
                return directIntervention;
            case 43:
                return streamOfLife;
            case 44:
                return sacredGround;
            case 45:
                return willOfTheGods;
            case 46:
                return fireWhenReady;
            case 47:
                return itsJustAScratch;
            case 48:
                return watchHowISoar;
            case 49:
                return standTogether;
            case 50:
                return hailToTheKingBaby;
            case 51:
                return darkPurpose;
            case 52:
                return treachery;
            case 53:
                return temptation;
            case 54:
                return reclamation;
            case 55:
                return invasion;
            case 56:
                return sneak;
            case 57:
                return disappear;
            // Ids 58–60 are skipped; the mutate follow-ups start at 61.
            case 61:
                return mutateClaw;
            case 62:
                return mutateBite;
            case 63:
                return mutatePounce;

            // Ids 200–244 form one unbroken run.
            case 200:
                return challenge;
            case 201:
                return dualThreat;
            case 202:
                return raidersShot;
            case 203:
                return poisonedBlade;
            case 204:
                return slashAndBurn;
            case 205:
                return drowningBlade;
            case 206:
                return slashOfLight;
            case 207:
                return scythe;
            case 208:
                return thrillingHeroics;
            case 209:
                return swiftRetribution;
            case 210:
                return shieldLaunch;
            case 211:
                return infectedShield;
            case 212:
                return heatShield;
            case 213:
                return waterProof;
            case 214:
                return shieldOfLight;
            case 215:
                return revenge;
            case 216:
                return imInvincible;
            case 217:
                return grapplingHook;
            case 218:
                return intravenous;
            case 219:
                return firePit;
            case 220:
                return sinkhole;
            case 221:
                return dodgeABullet;
            case 222:
                return gangrenous;
            case 223:
                return hitMeAlready;
            case 224:
                return tranquilizerDart;
            case 225:
                return flameThrower;
            case 226:
                return waterCannon;
            case 227:
                return variablePayload;
            case 228:
                return boomStick;
            case 229:
                return calledShot;
            case 230:
                return fireTonic;
            case 231:
                return energyDrink;
            case 232:
                return healingTonic;
            case 233:
                return infectedMinions;
            case 234:
                return drinkIt;
            case 235:
                return steamBlast;
            case 236:
                return purgingFlames;
            case 237:
                return minionsAblaze;
            case 238:
                return feelTheBurn;
            case 239:
                return springOfLife;
            case 240:
                return darkWater;
            case 241:
                return allWashedUp;
            case 242:
                return lifeAfterDeath;
            case 243:
                return theDrIsIn;
            case 244:
                return badToTheBone;

            // Enemy Engages
            case 500:
                // 500 is the only plain spell in this band; 501–506 return on-hit prefabs of
                // spells from the 200 band, such as 501 for the shieldOfLight hit.
                return retaliate;
            case 501:
                return shieldOfLightHit;
            case 502:
                return infectedShieldHit;
            case 503:
                return imInvincibleHit;
            case 504:
                return calledShotHit;
            case 505:
                return minionsAblazeHit;
            case 506:
                return darkWaterHit;

            // Projectiles
            case 9999:
                // 9999 stands apart from the 10001–10008 projectile run; 10000 has no case.
                return rangeFinder;
            case 10001:
                return claw;
            case 10002:
                return bite;
            case 10003:
                return cannonBlast;
            case 10004:
                return callForHelp;
            case 10005:
                return sirenCall;
            case 10006:
                return mindClaw;
            case 10007:
                return lifePrey;
            case 10008:
                return swingWithGrapple;

            default:
                return null;
        }
	}

    /// <summary>
    /// Looks up an extra prefab by the spell's spellTypeID: only id 29, the phoenix spell, has one
    /// (hitPhoenix), and every other spell gets null. The first log line reads s.name, so a null s
    /// throws before the check.
    /// </summary>
    public GameObject GetSecondaryEffect(Spell s) {
        Debug.Log("SpellTypes->GetSecondaryEffect: Looking for secondary effect for " + s.name);
        if(s.spellTypeID == 29) {
            Debug.Log("SpellTypes->GetSecondaryEffect: Found secondary effect for " + s.name );
            return hitPhoenix;
        } else {
            return null;
        }
    }
}

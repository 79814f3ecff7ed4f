/*
 * Runs a short-lived effect object. Start calls Cast, which arms a countdown and plays the cast
 * sound. FixedUpdate subtracts the elapsed wall-clock time until the countdown runs out, then
 * destroys the GameObject.
 */
using System;
using UnityEngine;

public class InstantCastScript : MonoBehaviour {

	public GameObject source;
	public GameObject target;
	public float range;
	public bool heros;
	public long spellId;
	public int spellTypeId;
	public float duration;
	public float timeRemaining;
	public AudioClip castSound;
	public bool timerStarted = false;

	public const float _minSpellEffectTime = 0.1f;
	
	private DateTime lastTick;

	// Use this for initialization
	void Start () {
	
		Cast ();
	}
	
	void FixedUpdate () {
	
		if (timerStarted) {
			// Elapsed time comes from DateTime.UtcNow rather than Unity's clock, so Time.timeScale
			// does not affect it.
			double _secondsPassed = (DateTime.UtcNow - lastTick).TotalSeconds;
			if (timeRemaining > 0f) {
				if (timeRemaining <= _secondsPassed) {
					Destroy (this.gameObject);
				} else {
					timeRemaining = timeRemaining - (float)_secondsPassed;
				}
			}
			lastTick = DateTime.UtcNow;
		}
	}

	public void Cast () {
		timeRemaining = duration;
		// A duration of zero or less still gets a 0.1-second countdown, so the object is destroyed
		// shortly after it starts.
		if (duration > 0) {
			lastTick = DateTime.UtcNow;
			timerStarted = true;
		} else {
			timeRemaining = _minSpellEffectTime;
			lastTick = DateTime.UtcNow;
			timerStarted = true;
		}

		if(castSound != null)
		{
			AudioSource.PlayClipAtPoint(castSound, transform.position);
		}
	}
}

using System;
using UnityEngine;
using UnityEngine.UI;

public class SpringOfLifeEffect : SpellEffect {
	// Use this for initialization
	void Start () {
		Cast();
	}

	// Update is called once per frame
	void FixedUpdate () {
		Appear();
	}

    /// <summary>
    /// Lives for the configured duration. Ending it also removes the spell through Communicator.
    /// </summary>
    public void Cast() {
        timeRemaining = duration;
        lastTick = System.DateTime.UtcNow;
        timerStarted = true;
    }

    public override void ActionOnEnd() {
        Communicator.current.RemoveSpell(this);
    }
}

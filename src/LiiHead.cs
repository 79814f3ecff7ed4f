/*
 * An NPC subtype adding nothing; all behavior comes from NPC.
 */
using UnityEngine;

public class LiiHead : NPC {
}

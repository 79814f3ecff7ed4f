/*
 * Reaper adds no members and behaves exactly as the NPC it extends.
 */
using UnityEngine;

public class Reaper : NPC
{
}

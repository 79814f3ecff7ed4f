/*
 * InnerDemon adds no members and behaves exactly as the NPC it extends.
 */
using UnityEngine;

public class InnerDemon : NPC
{
}

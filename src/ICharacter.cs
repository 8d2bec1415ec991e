/*
 * Base for character behaviours; each subclass reports whether an AI controls it.
 */
using UnityEngine;

public abstract class ICharacter : MonoBehaviour
{
	public abstract bool IsAI { get; }
}

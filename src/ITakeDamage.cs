/*
 * Declares a single callback through which an object receives damage amounts.
 */
using UnityEngine;

public interface ITakeDamage
{
	void TakeDamage (float dmg);
}

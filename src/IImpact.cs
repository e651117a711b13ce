/*
 * Declares a single callback that receives a world-space impact position.
 */
using UnityEngine;

public interface IImpact
{
    void ImpactPoint(Vector3 point);
}

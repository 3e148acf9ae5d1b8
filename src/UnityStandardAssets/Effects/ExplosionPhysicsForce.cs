/*
 * One frame after it spawns, pushes every rigidbody within 8 units, which is the radius of 10
 * scaled by 0.8. Each body gets an impulse of 1.6 with an upward modifier of 0.8.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ExplosionPhysicsForce : MonoBehaviour
    {
        private float explosionForce=2;


        // Use this for initialization
        private IEnumerator Start()
        {
            // wait one frame because some explosions instantiate debris which should then
            // be pushed by physics force
            yield return null;

            float multiplier = 0.8f;
            float r = 10*multiplier;
            var cols = Physics.OverlapSphere(transform.position, r);
            // Several colliders can share one rigidbody, so the bodies are collected without
            // duplicates and each one is pushed only once.
            var rigidbodies = new List<Rigidbody>();
            foreach (var col in cols)
            {
                if (col.attachedRigidbody != null && !rigidbodies.Contains(col.attachedRigidbody))
                {
                    rigidbodies.Add(col.attachedRigidbody);
                }
            }
            foreach (var rb in rigidbodies)
            {
                rb.AddExplosionForce(explosionForce*multiplier, transform.position, r, 1.0f*multiplier, ForceMode.Impulse);
            }
        }
    }
}

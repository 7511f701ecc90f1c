/*
 * Moves a projectile forward at 100 each physics step and turns it toward _target by up to 5
 * degrees per step when one is set. On a trigger hit against a rigidbody tagged Opponent, a Rocket
 * adds large torque and upward impulses and a Freeze adds no force. Either type asks the Player's
 * DetectionSystem for its hit effect, then the projectile is destroyed.
 */
using UnityEngine;

public class WeaponMovementSystem : MonoBehaviour
{
    public WeaponType _weaponType;
    [ReadOnly]
    public Transform _target;
    [ReadOnly]
    public Rigidbody _rigidbody;
    private float _velocity = 100f;
    private float _torque = 5f;
    public enum WeaponType
    {
        Rocket,
        Freeze
    }

    private void Start()
    {
        _rigidbody = transform.GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (_rigidbody != null)
        {
            // Velocity is overwritten every step, so gravity or contacts cannot change speed or
            // heading except through rotation.
            _rigidbody.velocity = transform.forward * _velocity;
        }

        // With no target the projectile keeps flying straight.
        if (_target == null) return;
        Quaternion _targetRotation = Quaternion.LookRotation(_target.position - transform.position);
        _rigidbody.MoveRotation(Quaternion.RotateTowards(transform.rotation, _targetRotation, _torque));
    }

    void OnTriggerEnter(Collider collide)
    {
        // attachedRigidbody is null for colliders without a rigidbody, so it is checked before the
        // tag.
        if (collide.attachedRigidbody && collide.attachedRigidbody.CompareTag("Opponent"))
        {
            if (_weaponType.Equals(WeaponType.Rocket))
            {
                // Torque about the target's own forward and right axes rolls and pitches it, and
                // the up impulse lifts it.
                collide.attachedRigidbody.AddTorque(collide.attachedRigidbody.transform.forward * 2000000, ForceMode.Impulse);
                collide.attachedRigidbody.AddTorque(collide.attachedRigidbody.transform.right * 2000000, ForceMode.Impulse);
                collide.attachedRigidbody.AddForce(collide.attachedRigidbody.transform.up * 10000, ForceMode.Impulse);
                GameObject.FindWithTag("Player").GetComponent<DetectionSystem>().InstantiateRocketHitEffect(collide, 3);
            }
            if (_weaponType.Equals(WeaponType.Freeze))
            {
                GameObject.FindWithTag("Player").GetComponent<DetectionSystem>().InstantiateFreezeHitEffect(collide, 3);

            }

            // Only opponent hits destroy the projectile; other triggers let it pass through.
            Destroy(gameObject);
        }

    }

}

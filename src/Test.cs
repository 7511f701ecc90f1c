/*
 * Homing body that sets its rigidbody velocity to 100 along forward each physics step, turns
 * toward _target, and destroys itself on any collision.
 */
using UnityEngine;

public class Test : MonoBehaviour
{

    public Transform _target;
    public Rigidbody _rigidbody;
    private float _velocity = 100f;
    private float _torque = 5f;

    private void Start()
    {
        _rigidbody = transform.GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (_target == null || _rigidbody == null) return;

        _rigidbody.velocity = transform.forward * _velocity;

        Quaternion _targetRotation = Quaternion.LookRotation(_target.position - transform.position);
        // RotateTowards limits the turn to 5 degrees per fixed step.
        _rigidbody.MoveRotation(Quaternion.RotateTowards(transform.rotation, _targetRotation, _torque));

    }

    private void OnCollisionEnter(Collision collision)
    {
        Destroy(gameObject);
    }

}

// Stand-in for the standard SmoothFollow camera script: eases its object to a point behind and
// above the target and turns it toward the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10;
    public float height = 5;
    public float heightDamping = 2;
    public float rotationDamping = 3;

    void LateUpdate()
    {
        if (!target) return;
        Vector3 wanted = target.position - target.forward * distance + Vector3.up * height;
        transform.position = Vector3.Lerp(transform.position, wanted, Time.deltaTime * heightDamping);
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), Time.deltaTime * rotationDamping);
    }
}

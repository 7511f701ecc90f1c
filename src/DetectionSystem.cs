/*
 * Fires weapons from a vehicle and applies their hit effects. Each fire method picks a random
 * prefab, looks for a rigidbody tagged Opponent in a sphere ahead, and spawns the prefab with that
 * target, or none. The freeze effect makes the struck rigidbody kinematic for slightly less than
 * the effect's lifetime. Nitrous holds the NOS button pressed for four seconds, so Start must have
 * found the button first.
 */
using UnityEngine;
using System.Collections;

public class DetectionSystem : MonoBehaviour
{
    [SerializeField]
    [ReadOnly]
    private RCC_UIController _RCC_UIController;
    public float radius;
    public float forwardDistance;

    public Transform ObjectInstantiationTransform;
    public GameObject[] rocket, rocketOnHitEffect;
    public GameObject[] freezeWeapon, freezeOnHitEffect;

    public Collider[] hitColliders;

    void Start()
    {
        // Needs an RCC_MobileButtons in the scene at start. UseNitro drives its NOS button.
        _RCC_UIController = FindObjectOfType<RCC_MobileButtons>().NOSButton;
    }

    public void FireRocket()
    {
        FireWeapon(rocket[Random.Range(0, rocket.Length)]);
    }
    public void FireFreezeWeapon()
    {
        FireWeapon(freezeWeapon[Random.Range(0, freezeWeapon.Length)]);
    }

    public void Nitrous()
    {
        StartCoroutine(UseNitro(4));
    }

    IEnumerator UseNitro(float time)
    {
        _RCC_UIController.pressing = true;

        yield return new WaitForSeconds(time);

        _RCC_UIController.pressing = false;
    }

    void FireWeapon(GameObject weaponToInstantiate)
    {
        Transform ObjectToTarget = DetectOpponent();


        if (ObjectToTarget)
        {
            InstantiateAndAssignTarget(weaponToInstantiate, ObjectToTarget);

        }
        else
        {
            InstantiateAndAssignTarget(weaponToInstantiate, null);

        }

    }



    public Transform DetectOpponent()
    {
        // With forwardDistance 10, the sphere's centre sits 10 units along the vehicle's forward
        // axis. The first qualifying match in the returned order wins.
        hitColliders = Physics.OverlapSphere(transform.position + transform.forward * forwardDistance, radius);

        for (int i = 0; i < hitColliders.Length; i++)
        {
            // Colliders without a rigidbody are skipped. The tag is read from the rigidbody's
            // object, so child colliders of a tagged vehicle still match.
            if (hitColliders[i].attachedRigidbody)
            {
                if (hitColliders[i].attachedRigidbody.CompareTag("Opponent"))
                {
                    return hitColliders[i].transform;
                }
            }

        }
        return null;
    }


    public void InstantiateAndAssignTarget(GameObject ObjectToInstantiate, Transform ObjectToTarget)
    {
        // The projectile uses the vehicle's rotation, not the spawn point's. It is destroyed after
        // 5 seconds either way.
        GameObject missileObj = Instantiate(ObjectToInstantiate, ObjectInstantiationTransform.position, transform.rotation);
        if (missileObj.GetComponent<WeaponMovementSystem>())
        {
            missileObj.GetComponent<WeaponMovementSystem>()._target = ObjectToTarget;
        }

        Destroy(missileObj, 5);

    }

    public void InstantiateFreezeHitEffect(Collider collide, float time)
    {

        GameObject freezeObj = Instantiate(freezeOnHitEffect[Random.Range(0, freezeOnHitEffect.Length)]);

        freezeObj.transform.parent = collide.transform;
        freezeObj.transform.localPosition = Vector3.zero;

        // With time 3, the vehicle unfreezes at 2.9, just before the effect object is destroyed at
        // 3.
        StartCoroutine(FreezeVehicle(collide, time - 0.1f));



        Destroy(freezeObj, time);

    }

    IEnumerator FreezeVehicle(Collider collide, float time)
    {
        collide.attachedRigidbody.isKinematic = true;


        yield return new WaitForSeconds(time);
        collide.attachedRigidbody.isKinematic = false;
    }

    public void InstantiateRocketHitEffect(Collider collide, float time)
    {
        GameObject rocketObj = Instantiate(rocketOnHitEffect[Random.Range(0, rocketOnHitEffect.Length)]);
        rocketObj.transform.parent = collide.transform;
        rocketObj.transform.localPosition = Vector3.zero;
        // Setting and then clearing the parent places the effect at the collider without it
        // following the collider afterwards.
        rocketObj.transform.parent = null;

        Destroy(rocketObj, time);

    }



}

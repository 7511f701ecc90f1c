/*
 * Runs the menu backdrop: the object steers itself around a looping list of waypoints every
 * physics step, while a coroutine snaps the main camera through five fixed viewpoints on a timer.
 * Once an object tagged PlayerSelectionMenu exists, SetValues stops that camera sequence and
 * points the follow component at the selection point. The Toggle flag makes that switch happen
 * only once.
 */
using System.Collections;
using UnityEngine;

public class PlayerSelectionMenuPlayer : MonoBehaviour
{
    public GameObject[] player;
    public GameObject[] snowMobile;
    public Animator _animator;
    public Transform[] pathway;
    private int index;
    public SmoothFollow follow;
    public Transform playerSelectionMenuPoint;
    public Transform[] mainMenuPoint;
    private bool Toggle;

    private void Start()
    {
        _animator = GetComponent<Animator>();
        // Follow starts off so it does not override the camera positions that the coroutine sets.
        follow.enabled = false;
        StartCoroutine("MainMenuPoints");
    }

    void FixedUpdate()
    {

        // Moves 0.3 units along forward each fixed step, without scaling by time; steering comes
        // only from the rotation below.
        transform.position += transform.forward * 0.3f;
        Vector3 direction = pathway[index].position - transform.position;
        Quaternion rotation = Quaternion.LookRotation(direction);
        // With x and z cleared, only y and w remain, so the turn is purely about the vertical
        // axis.
        rotation.z = rotation.x = 0;
        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 2);


        // Within 2 units of a waypoint it targets the next one and wraps to index 0 after the
        // last, so the path loops.
        if (Vector3.Distance(transform.position, pathway[index].position) < 2)
        {
            index++;
            if (index >= pathway.Length)
            {
                index = 0;
            }
        }
        // Searches by tag every physics step until the menu appears.
        if (GameObject.FindWithTag("PlayerSelectionMenu") && !Toggle)
        {
            SetValues();
            Toggle = true;
        }
    }

    public void SetValues()
    {
        // Stopped by name, which matches how Start launched it.
        StopCoroutine("MainMenuPoints");
        follow.enabled = true;
        follow.target = playerSelectionMenuPoint;
        follow.height = 3;
        follow.distance = 6.71f;
        follow.heightDamping = 3f;
        follow.rotationDamping = 5;
    }

    IEnumerator MainMenuPoints()
    {
        // Uses indices 0 to 4, so mainMenuPoint needs at least five entries; the holds add up to
        // 11 seconds.
        SetMainCameraTransform(mainMenuPoint[0].position,mainMenuPoint[0].rotation);
        yield return new WaitForSeconds(2);
        SetMainCameraTransform(mainMenuPoint[1].position, mainMenuPoint[1].rotation);
        yield return new WaitForSeconds(3.5f);
        SetMainCameraTransform(mainMenuPoint[2].position, mainMenuPoint[2].rotation);
        yield return new WaitForSeconds(3);
        SetMainCameraTransform(mainMenuPoint[3].position, mainMenuPoint[3].rotation);
        yield return new WaitForSeconds(1.5f);
        SetMainCameraTransform(mainMenuPoint[4].position, mainMenuPoint[4].rotation);
        yield return new WaitForSeconds(1);
        follow.enabled = true;
    }

    void SetMainCameraTransform(Vector3 position, Quaternion rotation)
    {
        Camera.main.transform.position = position;
        Camera.main.transform.rotation = rotation;

    }
}

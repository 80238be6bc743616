/*
 * Handles a bus stop zone. The player's bus must stay inside the trigger for about a second while
 * parkingImage fills, and then the bus is snapped onto the zone, braked and given the default
 * camera. StartAnimations opens the door and, two seconds later, PlayStudentAnimation does one of
 * two things: on pickup levels it walks the zone's child students forward, and otherwise it spawns
 * passengers at a bus door. It also moves SideCam to the child named Campos and hides the gameplay
 * UI. Three seconds after that, ChangeCam closes the door and releases the brake, and after three
 * more seconds it restores the UI, the bus's earlier rotation, the camera target and the saved
 * CamPos. isDone makes the sequence run only once per zone.
 */
using UnityEngine;
using System.Collections;

public class StopCollision : MonoBehaviour
{

    public bool isDone;
    GameManager GM;
    bool CanMove;
    public AndroidMusic Music;
    bool MoveManOut1, MoveManOut2;
    bool isRight;
    UIManager UI_Manager;
    UIController UI_Controller;
    GameObject SideCam;
    GameObject MainCamera;
    bool CanLookat;
    public bool isOnRight;
    int LastCamPos;
    public GameObject parkingImage;
    /// <summary>
    /// Seconds held inside the zone, which also serve as the parkingImage fill; leaving the zone
    /// resets it to 0.
    /// </summary>
    float curr_time = 0;
    /// <summary>
    /// Bus rotation from just before the snap, which ChangeCam puts back.
    /// </summary>
    Quaternion originalBusRotation;
    GameObject MAN;

    // Use this for initialization
    void Start()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        UI_Manager = GameObject.Find("UIManager").GetComponent<UIManager>();
        UI_Controller = GameObject.Find("UIController").GetComponent<UIController>();

        SideCam = GM.SideCam;
        parkingImage = GM.parkingImage;

    }

    // Update is called once per frame
    void Update()
    {
        // Once the students are released, each direct child, Campos included, moves 1 unit per
        // second along its own forward axis.
        if (CanMove == true)
        {
            foreach (Transform child in gameObject.transform)
            {
                child.transform.Translate(0f, 0f, 1f * Time.deltaTime);
            }

        }

        if ((CanLookat == true) && (SideCam))
        {

            SideCam.transform.LookAt(MAN.transform.position);
        }
    }

    void PlayStudentAnimation()
    {

        if (GM.PickupLevel == true)
        {
            Animator[] anims = gameObject.GetComponentsInChildren<Animator>();
            foreach (Animator anim in anims)
            {
                anim.SetFloat("Speed", 0.6f);
            }
            foreach (Transform child in gameObject.transform)
            {
                if (child.name == "Campos")
                {
                    SideCam.transform.position = child.transform.position;
                    SideCam.transform.rotation = child.transform.rotation;
                    SideCam.camera.depth = 1;
                    UI_Manager.DisableGamePlayUI();
                    UI_Controller.isBrake(true);
                    StartCoroutine("ChangeCam");
                }
            }
            CanMove = true;
        }
        else
        {
            if (gameObject.tag == "StopPoint")
            {
                print("STOP POINTTTT");
                MakeMan1();
                // Stop points send out a second passenger 1.7 s later, and from then on MAN refers
                // to the newer one.
                Invoke("MakeMan1", 1.7f);
            }
            else
            {
                print("HOME POINTTTT");
                MakeMan1();
            }

            foreach (Transform child in gameObject.transform)
            {
                if (child.name == "Campos")
                {
                    SideCam.transform.position = child.transform.position;
                    SideCam.transform.rotation = child.transform.rotation;
                    SideCam.camera.depth = 1;
                    UI_Manager.DisableGamePlayUI();
                    UI_Controller.isBrake(true);
                    StartCoroutine("ChangeCam");
                }
            }

        }


        // Hides the fourth child and this object's renderer so the finished zone no longer shows.
        transform.GetChild(3).gameObject.SetActive(false);
        gameObject.renderer.enabled = false;
        GM.StopDone();

    }
    void MakeMan1()
    {
        // Random.Range with ints excludes the upper bound, so this loads Man1, Man2 or Man3 from
        // Resources.
        int RandomNum = Random.Range(1, 4);
        GameObject Man = Instantiate(Resources.Load("Man" + RandomNum)) as GameObject;
        MAN = Man;
        // Child 1 of the bus is used when isRight holds and child 2 otherwise, with the side
        // worked out in OnTriggerStay.
        if (isRight == true)
        {
            Man.transform.position = GM.Bus.transform.GetChild(1).position;
            Man.transform.rotation = GM.Bus.transform.GetChild(1).rotation;
        }
        else
        {
            Man.transform.position = GM.Bus.transform.GetChild(2).position;
            Man.transform.rotation = GM.Bus.transform.GetChild(2).rotation;
        }

        if (Man.rigidbody.constraints != RigidbodyConstraints.FreezeRotation)
        {
            Man.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

        }

        Man.GetComponent<Animator>().SetFloat("Speed", 0.5f);

        MoveManOut1 = true;

        // Each spawned passenger is removed after 4 seconds.
        Destroy(Man, 4);
    }
    void OnTriggerEnter(Collider ColObj)
    {

        if ((ColObj.tag == "Player") && (isDone == false))
        {
            parkingImage.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
            parkingImage.SetActive(true);
        }
    }
    void OnTriggerExit(Collider ColObj)
    {
        if ((ColObj.tag == "Player") && (isDone == false))
        {
            curr_time = 0;
            parkingImage.SetActive(false);
        }
    }
    void OnTriggerStay(Collider ColObj)
    {
        if ((ColObj.tag == "Player") && (isDone == false))
        {
            print("STOP DONE");

            Vector3 dir = transform.position - ColObj.transform.position;
            Vector3 fwd = transform.forward;

            // dir points from the bus to the zone. An angle under 90 degrees means the zone lies
            // ahead along its own forward, so the bus is behind it and isRight copies isOnRight,
            // while over 90 flips it. At exactly 90, isRight keeps its old value.
            float angle = Vector3.Angle(dir, fwd);
            if (angle < 90.0f)
            {
                if (isOnRight == true)
                {
                    isRight = true;
                }
                else
                {
                    isRight = false;
                }


            }
            else if (angle > 90.0f)
            {
                if (isOnRight == true)
                {
                    isRight = false;
                }
                else
                {
                    isRight = true;
                }
            }

            // The image fills at one unit per second, so after 0.5 s in the zone it is half full.
            // The frame that pushes the time past 1.0 leads to the stop completing on the next
            // frame.
            if (curr_time <= 1.0f)
            {
                curr_time += Time.deltaTime;
                parkingImage.GetComponent<UnityEngine.UI.Image>().fillAmount = curr_time;
            }

            else
            {
                // Saves the player's camera view so ChangeCam can restore it after view 0 is
                // forced.
                LastCamPos = UI_Controller.CamPos;
                curr_time = 1;
                parkingImage.GetComponent<UnityEngine.UI.Image>().fillAmount = curr_time;
                parkingImage.SetActive(false);
                isDone = true;
                print("STOPPED " + GM.Bus.transform.position);
                originalBusRotation = GM.Bus.transform.rotation;
                GM.Bus.transform.position = gameObject.transform.position;
                GM.Bus.transform.rotation = gameObject.transform.rotation;
                StartCoroutine("BrakeBus");
                UI_Controller.CamPos = 0;
                GM.ChangeCamTarget();
                StartCoroutine("StartAnimations");



            }

        }




    }
    IEnumerator StartAnimations()
    {
        yield return new WaitForSeconds(0.5f);
        GM.BusDoor["Door"].speed = 1;
        GM.BusDoor.Play();
        GM.dooropen.Play();
        yield return new WaitForSeconds(2);
        PlayStudentAnimation();

    }
    IEnumerator ChangeCam()
    {
        yield return new WaitForSeconds(3);
        // Plays the door clip backwards from its end, at half the opening speed, to close it.
        GM.BusDoor["Door"].speed = -0.5f;
        GM.BusDoor["Door"].time = GM.BusDoor["Door"].length;
        GM.BusDoor.Play();
        GM.doorclose.Play();
        UI_Controller.isBrake(false);
        CanLookat = false;
        yield return new WaitForSeconds(3);
        UI_Manager.EnableGamePlayUI();
        GM.Bus.transform.rotation = originalBusRotation;
        GM.ChangeCamTarget();
        UI_Controller.CamPos = LastCamPos;

    }
    IEnumerator BrakeBus()
    {

        // Applies the brake again 0.2 s after the bus is moved onto the stop.
        yield return new WaitForSeconds(0.2f);
        UI_Controller.isBrake(true);

    }
}

/*
 * Holds the driving input that UI buttons set and other scripts read: SteerValue, isAccelerate
 * from the gear selector, gearNo and isBraking from the pedals, and CamPos for the camera view.
 * StopCollision and UIManager call isBrake to hold the bus. FillTankButton runs a short particle
 * effect on the bus and then asks the GameManager to check whether the level has ended.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{

    public GameManager GM;
    public float isAccelerate;
    public bool isBraking;
    public int CamPos;
    public GameObject UI_LevelObjective;
    public GameObject UI_MilkSlider;
    public GameObject UI_GearHandle;
    public float SteerValue;
    public GameObject HUDImage;
    public GameObject FillingButton;
    public float gearNo;
    public bool isReverse;
    GameObject Particles;
    // Use this for initialization
    void Start()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        isAccelerate = 0;
        // Starts braked, and pressing gas or reverse releases the brake.
        isBraking = true;
    }

    // Update is called once per frame
    void Update()
    {


    }

    public void SteerRight()
    {
        print("STEER RIGHT");
        SteerValue = 0.67f;
    }

    public void SteerLeft()
    {
        SteerValue = -0.67f;
    }

    public void SteerIdle()
    {
        print("STEER IDLE");
        SteerValue = 0;
    }

    public void HitGasDown()
    {
        // gearNo is 1 while gas is held, -1 for reverse, and 0 once gas is released or the brake
        // is applied.
        gearNo = 1;
        isBraking = false;

    }
    public void HitGasUp()
    {
        isReverse = false;
        gearNo = 0;
    }

    public void Gear_Drive()
    {
        isAccelerate = 1;
        // The gear buttons pair isAccelerate values of 1, 0 and -1 with the handle's drive,
        // neutral and reverse heights.
        UI_GearHandle.GetComponent<RectTransform>().localPosition = new Vector3(24.8f, 48.7f, 0);
        
    }

    public void Gear_N()
    {
        isAccelerate = 0;
        UI_GearHandle.GetComponent<RectTransform>().localPosition = new Vector3(24.8f, -7.5f, 0);
    }

    public void Gear_Reverse()
    {
        isAccelerate = -1;
        UI_GearHandle.GetComponent<RectTransform>().localPosition = new Vector3(24.8f, -64.3f, 0);
    }

  
    public void ReverseBtnPressed()
    {
        isReverse = true;
        isBraking = false;
        gearNo = -1;
    }

    public void ReverseCam()
    {
        // Toggles the camera target between the bus and its eighth child.
        GM.currentCamTarget = (GM.currentCamTarget==GM.Bus)?GM.Bus.transform.GetChild(7).gameObject : GM.Bus;
    }

    public void isBrake(bool brake)
    {
        isBraking = brake;
        gearNo = 0;
    }

    public void ChangeCamera()
    {

        // Switches between views 0 and 1 and toggles the HUD image at the same time.
        CamPos = (CamPos == 0) ? 1 : 0;
        HUDImage.SetActive(!HUDImage.activeSelf);


    }

    public void FillTankButton()
    {
        FillingButton.SetActive(false);
        StartCoroutine(LevelEnd());
       

    }
    IEnumerator LevelEnd()
    {
        yield return new WaitForSeconds(0.2f);
        foreach (Transform child in GM.Bus.transform)
        {
           
                // If several children are named OilTank the last one wins, and if none is,
                // Particles keeps whatever value it had before, which may be null.
                if (child.gameObject.name == "OilTank")
                {
                    Particles = child.transform.GetChild(0).gameObject;
                }
           
        }
        if(Particles!=null)
        Particles.SetActive(true);

        yield return new WaitForSeconds(7);
        if(Particles)
        Particles.SetActive(false);
        GM.CheckLevelEnd();
    }


}

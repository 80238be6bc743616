/*
 * Runs one milk stop. A vehicle moving slower than 4 units per second inside the trigger fills the
 * shop's bottle slider, and the player standing inside it drains the tank gauge. Both actions run
 * on every physics frame through OnTriggerStay and share the rate timer, which only counts up
 * while the trigger is occupied. On level 3 the static emptyCount picks which third of the gauge
 * the next stop drains. Finishing a stage disables the collider, and three seconds later Delay
 * resets rate and advances the count. FixedUpdate copies the bottle and drop-point numbers into
 * the text objects found in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MilkManager : MonoBehaviour
{
    public bool isFilled;
    public bool isEmpty;
    public float MilkBottles_Required;
    public int MilkBottles_Current;
    public int DropPointsLeft;
    /// <summary>
    /// Static, so every MilkManager shares one count, and each instance's Start sets it back to 0.
    /// </summary>
    public static int emptyCount;
    public GameObject HouseDropPoints;
    public GameObject ShopDropPoints;
    GameObject MilkLeft_Text;
    public GameObject HousesLeft_Text;
    public GameObject MilkFill_Slider;
    public GameObject TankFill_Slider;
    /// <summary>
    /// OnTriggerExit leaves this timer alone, so a partly done fill or drain picks up where it
    /// stopped.
    /// </summary>
    public float rate;
    public float ttime;
    // Use this for initialization
    void Start()
    {
        emptyCount = 0;
        rate = 0;
        MilkLeft_Text = GameObject.Find("MilkBottleNum");
        MilkFill_Slider = GameObject.Find("FillSlider");
        HousesLeft_Text = GameObject.Find("DropPoints_Num");

    }
    void OnTriggerStay(Collider collide)
    {
        if ((collide.gameObject.tag == "Vehicle") && (!isFilled))
        {
            // The vehicle must be nearly stopped, below 4 units per second, for the fill to
            // advance this frame.
            if (collide.gameObject.rigidbody.velocity.magnitude < 4f)
            {
                FillMilkShop();
            }
        }
        if (collide.gameObject.tag == "Player")
        {
            EmptyMilkTanker();
        }


    }
    void OnTriggerExit(Collider collide)
    {
        if ((collide.gameObject.tag == "Vehicle") && (!isFilled))
        {
            MilkFill_Slider.SetActive(false);
        }
    }
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(3);
        rate = 0;
        emptyCount++;
        Debug.Log(emptyCount);
    }
    public void EmptyMilkTanker()
    {
        // rate adds up across every frame spent in the trigger. Start and each level 3 drop reset
        // it.
        rate += Time.deltaTime;
        if (Application.loadedLevel == 1)
        {
            // Ten seconds in the trigger empty the gauge: at rate 4 the fill is 0.6, and because
            // Lerp clamps, it stays at 0 past 10.
            TankFill_Slider.GetComponent<Image>().fillAmount = Mathf.Lerp(1, 0, rate / 10);

        }

        if (Application.loadedLevel == 3)
        {
            if (emptyCount == 0)
            {
                TankFill_Slider.GetComponent<Image>().fillAmount = Mathf.Lerp(1, 0.7f, rate / 5);

                // Lerp clamps its t at 1, so once rate reaches 5 the fill is exactly 0.7 and this
                // comparison holds.
                if ((TankFill_Slider.GetComponent<Image>().fillAmount == 0.7f) && (gameObject.renderer.collider))
                {
                    gameObject.collider.enabled = false;
                    StartCoroutine("Delay");
                }



            }
            if (emptyCount == 1)
            {
                TankFill_Slider.GetComponent<Image>().fillAmount = Mathf.Lerp(0.7f, 0.3f, rate / 5);

                if ((TankFill_Slider.GetComponent<Image>().fillAmount == 0.3f) && (gameObject.renderer.collider))
                {
                    gameObject.collider.enabled = false;
                    StartCoroutine("Delay");
                }


            }
            if (emptyCount == 2)
            {
                TankFill_Slider.GetComponent<Image>().fillAmount = Mathf.Lerp(0.3f, 0f, rate / 5);

                if ((TankFill_Slider.GetComponent<Image>().fillAmount == 0f) && (gameObject.renderer.collider))
                {
                    // The last stage starts no Delay, so emptyCount stops at 2.
                    gameObject.collider.enabled = false;
                }
            }



        }

        // An empty gauge turns the collider off, and only on levels 2 and 4 it starts
        // the level end check.
        if ((TankFill_Slider.GetComponent<Image>().fillAmount == 0) && (gameObject.renderer.collider))
        {
            gameObject.collider.enabled = false;
            if ((Application.loadedLevel == 2) || (Application.loadedLevel == 4))
            {
                GameObject.Find("GameManager").GetComponent<GameManager>().CheckLevelEnd();
            }

        }
    }
    public void FillMilkShop()
    {
        MilkFill_Slider.SetActive(true);
        rate += Time.deltaTime;
        MilkFill_Slider.GetComponent<Slider>().maxValue = MilkBottles_Required;
        // Fills at one bottle per second: with 5 required, after 2.5 s the slider reads 2.5 and
        // MilkBottles_Current is 2, and at 5 s both reach 5 and the stop counts as filled.
        MilkFill_Slider.GetComponent<Slider>().value = Mathf.Lerp(0, MilkBottles_Required, rate / MilkBottles_Required);
        MilkBottles_Current = (int)MilkFill_Slider.GetComponent<Slider>().value;
        if (MilkBottles_Current == MilkBottles_Required)
        {
            isFilled = true;
            // Only the renderer is hidden, and isFilled now blocks both further fills and the exit
            // handler.
            gameObject.renderer.enabled = false;
            MilkFill_Slider.SetActive(false);

        }

    }
    void FixedUpdate()
    {
        MilkLeft_Text.GetComponent<Text>().text = MilkBottles_Current.ToString();
        // Shows drop points left over bottles required, for example 3/5.
        HousesLeft_Text.GetComponent<Text>().text = DropPointsLeft.ToString() + "/" + MilkBottles_Required.ToString();
    }
}

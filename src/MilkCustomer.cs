/*
 * Milk delivery point. A "Player" staying in the trigger fills a tank image over 10 s, then
 * switches on MilkShop's collider. A "Vehicle" staying in the trigger while moving slower than 2
 * units/s delivers a bottle over 3 s, and the level ends once the delivered count equals
 * MilkBottles_Required.
 */
using UnityEngine;

public class MilkCustomer : MonoBehaviour {

    public bool isReceived;

    public GameObject MilkShop;

    public GameObject MilkDrop_Slider;
    public GameObject TankFill_Slider;

    /// <summary>
    /// Seconds accumulated while inside the trigger. The tank fill and the bottle drop share this
    /// value, so progress from one carries into the other.
    /// </summary>
    public float rate;

	// Use this for initialization
	void Start () {
        MilkShop = GameObject.Find("MilkShop");
	}

    void OnTriggerStay(Collider collide) {
        if (collide.gameObject.tag == "Vehicle") {
            Debug.Log(collide.gameObject.rigidbody.velocity.magnitude);
            if (collide.gameObject.rigidbody.velocity.magnitude < 2) {
                MilkReceived();
            }
        }

        if (collide.gameObject.tag == "Player") {
            MilkTank_Fill();
        }
    }

    public void MilkTank_Fill () {

        TankFill_Slider.SetActive(true);
        gameObject.GetComponent<ParticleEmitter>().enabled = true;

        rate += Time.deltaTime;
        // Fill amount is rate / 10, so 5 s gives 0.5. Lerp clamps the value, so it reaches exactly
        // 1 at 10 s.
        TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount = Mathf.Lerp(0, 1, rate / 10);

        // Disabling this collider makes the handoff to MilkShop happen once.
        if (TankFill_Slider.GetComponent<UnityEngine.UI.Image>().fillAmount == 1 &&collider.enabled) {
            gameObject.GetComponent<ParticleEmitter>().emit = false;
            collider.enabled = false;
            MilkShop.collider.enabled = true;

        }
    }

    public void MilkReceived() {

        // Nothing happens while MilkShop has no bottles.
        if (MilkShop.GetComponent<MilkManager>().MilkBottles_Current > 0) {

            MilkDrop_Slider.SetActive(true);

            rate += Time.deltaTime;
            MilkDrop_Slider.GetComponent<UnityEngine.UI.Slider>().maxValue = 4;
            // The slider reaches 4 after 3 s; 1.5 s gives 2.
            MilkDrop_Slider.GetComponent<UnityEngine.UI.Slider>().value = Mathf.Lerp(0, 4, rate / 3);

            // Hiding the renderer guards against counting the same drop twice.
            if (MilkDrop_Slider.GetComponent<UnityEngine.UI.Slider>().value == 4 && renderer.enabled) {
                MilkShop.GetComponent<MilkManager>().DropPointsLeft++;
                MilkShop.GetComponent<MilkManager>().MilkBottles_Current--;
                renderer.enabled = false;
                collider.enabled = false;
                MilkDrop_Slider.SetActive(false);
                // The level ends only when the delivered count equals the required count exactly.
                if (MilkShop.GetComponent<MilkManager>().DropPointsLeft == MilkShop.GetComponent<MilkManager>().MilkBottles_Required) {
                    GameObject.Find("GameManager").GetComponent<GameManager>().CheckLevelEnd();
                }
            }
        }
    }

	// Update is called once per frame
	void Update () {
		
	}
}

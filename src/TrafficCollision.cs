/*
 * Reports bus collisions to the GameManager. Traffic cars and damage objects send a damage amount,
 * and hitting the water plane during play fails the level.
 */
using UnityEngine;

public class TrafficCollision : MonoBehaviour
{

    bool isTextActive;
    GameManager GM;

    float carHealth;

    float damageConstant;

    // Use this for initialization
    void Start()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        damageConstant = 0.01f;
    }

    // Update is called once per frame
    void Update()
    {



    }
    void OnCollisionEnter(Collision col)
    {

        if ((col.gameObject.tag == "TrafficCar") || (col.gameObject.tag == "DamageObject"))
        {
            print("Traffic Collision");
            if (!isTextActive)
            {
                // Damage is 0.01 per unit of relative speed, so a 20 unit/s impact sends 0.2.
                GM.ShowTrafficText(damageConstant * col.relativeVelocity.magnitude);
                print(damageConstant * col.relativeVelocity.magnitude);
            }
        }
        else if ((col.gameObject.name == "waterPlane") && (GM.gameState == GameManager.GameState.InGame))
        {

            print("CALL UNITY");
            // Turning the water plane into a trigger stops it from colliding with the bus again.
            col.gameObject.GetComponent<BoxCollider>().isTrigger = true;
            GM.gameoverTextGM = "Bus Crashed";
            GM.LevelFailed();
        }


    }
}

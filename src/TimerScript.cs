/*
 * Counts countDownSeconds down while the GameManager on the same object is InGame and canCountDown
 * is set, shows the time as mm:ss, and fails the level with Time Over when the display reads
 * 00:01.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerScript : MonoBehaviour
{

    public bool canCountDown;
    public Text countDownText;
    public float countDownSeconds;

    // Use this for initialization
    void Awake()
    {
    }

    void FixedUpdate()
    {


        if ((gameObject.GetComponent<GameManager>().gameState == GameManager.GameState.InGame) && (canCountDown == true))
        {
            countDownSeconds -= Time.deltaTime;
            // Integer division of the rounded seconds gives whole minutes: 125.6 rounds to 126,
            // which gives 2, and the seconds below round 5.6 to 6, so the text reads 02:06.
            float min = Mathf.Floor(Mathf.RoundToInt(countDownSeconds) / 60);
            // Rounded seconds can reach 60, and that case is printed as "00" with the minute carried.
            float sec = Mathf.RoundToInt(countDownSeconds % 60);
            string minString = string.Empty;
            string secString = string.Empty;
            if (min < 10)
            {
                minString = "0" + min.ToString();
            }
            else
            {
                minString = min.ToString();
            }
            if (sec < 10)
            {
                secString = "0" + Mathf.RoundToInt(sec).ToString();
            }
            else
            {
                secString = sec.ToString();
            }
            if (sec == 60)
            {
                secString = "00";
            }

            countDownText.text = minString + ":" + secString;

            // This matches with about one second left, so the level fails before 00:00 is ever
            // shown.
            if ((minString == "00") && (secString == "01"))
            {
                print("LEVEL FAILED");
                this.GetComponent<GameManager>().gameoverTextGM = "Time Over";
                this.GetComponent<GameManager>().LevelFailed();
            }

        }




    }
}

/*
 * Runs a six-minute match clock: the Clock coroutine waits one second, ticks, then restarts
 * itself, holding while globalVariables.gameOver is set. Each tick adds 100 points and writes
 * elapsed and remaining time as mm:ss, and once time reaches 360 the Win scene loads.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public GlobalVariables globalVariables;
    public UnityEngine.UI.Text timeText;
    public UnityEngine.UI.Text timeLeftText;
    public int time = 0;

    void Start()
    {
        StartCoroutine(Clock());
    }

    System.Collections.IEnumerator Clock()
    {
        yield return new WaitForSeconds(1);

        while (globalVariables.gameOver)
        {
            yield return null;
        }

        if (time >= 360)
        {
            print("Win");
            Application.LoadLevel("Win");
            yield break;
        }
        time += 1;

        // Minutes get one leading zero, which fits the 0 to 6 range, e.g. time 75 shows 01:15
        // elapsed and 285 left shows 04:45.
        string textMinute = "0" + (time / 60).ToString();
        int seconds = time % 60;
        string textSeconds;
        if (seconds < 10)
            textSeconds = "0" + seconds;
        else
            textSeconds = seconds.ToString();
        timeText.text = textMinute + ":" + textSeconds;

        textMinute = "0" + ((360 - time) / 60).ToString();
        seconds = (360 - time) % 60;
        if (seconds < 10)
            textSeconds = "0" + seconds;
        else
            textSeconds = seconds.ToString();
        timeLeftText.text = textMinute + ":" + textSeconds;

        globalVariables.points += 100;
        StartCoroutine(Clock());
    }
}

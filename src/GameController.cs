/*
 * Counts down the shared round time, shows it as minutes and seconds, and shows the winner object
 * once enough boxes are counted. Its static fields are read and reset by other scripts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static float time = 120f, speed = 5;
    public static int winCount, boxesCount = 0;
    public Text timeText;
    public GameObject winner;

    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes the upper bound, so winCount is 5, 6 or 7.
        winCount = UnityEngine.Random.Range(5, 8);
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        // For example, time 75.4 gives minutes 1 and seconds 15.4, which is shown as 01:15.
        float minutes = Mathf.Floor(time / 60f);
        float seconds = time % 60f;

        timeText.text = ToString(minutes) + ":" + ToString((int)seconds);
        if (boxesCount >= winCount)
        {
            Destroy(GameObject.FindGameObjectWithTag("Boxes"));
            winner.SetActive(true);
        }
    }

    private string ToString(float number)
    {
        string str = number.ToString();
        if (number < 10)
            str = "0" + number.ToString();
        return str;
    }

    private string ToString(int number)
    {
        string str = number.ToString();
        if (number < 10)
            str = "0" + number.ToString();
        return str;
    }
}

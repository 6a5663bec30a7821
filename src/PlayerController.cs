/*
 * Steers the vehicle sideways within the road and wears down the fuel, wheel and engine sliders on
 * each physics step. It loads the game-over scene when any slider or the shared timer runs out.
 * Obstacle hits cut two sliders and slow the world through Background and GameController.speed.
 * Oil refills fuel, and boxes slow the world. Other scripts also call DestroyAllObjects and
 * DestroyOtherObjects to clear tagged objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public float speed = 20.0f;
    public float turnSpeed = 0.1f;
    private float roadLimit = 5.5f;

    public Background backgroundScript;
    public MoveDown objectsSpeed, boxesSpeed, treeSpeed;
    public TextMeshProUGUI gameOverText;
    public bool gameOver, isSlow = false;
    public Button restartButton;
    public Slider fuelSlider, wheelSlider, engineSlider;
    public AudioSource fuelAudio, crashAudio;

    // Start is called before the first frame update
    void Start()
    {
        gameOver = false;
        // Sliders are assigned by tag. Any slider tagged neither Fuel nor Wheels becomes
        // engineSlider, so if several are untagged, the last one found wins.
        Slider[] allSliders = FindObjectsOfType<Slider>();
        foreach (Slider slider in allSliders) 
        {
            if (slider.tag == "Fuel") fuelSlider = slider;
            else if (slider.tag == "Wheels") wheelSlider = slider;
            else engineSlider = slider;
        }
    }

    void FixedUpdate()
    {
       // Clamping runs after movement so the step ends inside the road, and the game-over check
       // sees this step's slider values.
       MoveHorizontal();
       RoadLimit();
       TimerCountdown();
       GameOver();
    }

    void MoveHorizontal()
    {
        if (!gameOver) 
        {
            float horizontalInput = Input.GetAxis("Horizontal");
            transform.Translate(Vector3.right * horizontalInput* speed* Time.deltaTime); //Makes the vehicle move right or left dependent on player input
        }
    }

    void RoadLimit()
    {
        // Clamps x to the range -5.5 to 5.5. For example, x = 6.2 becomes 5.5, while y and z stay
        // unchanged.
        if (transform.position.x < -roadLimit)
        {
            transform.position = new Vector3(-roadLimit, transform.position.y, transform.position.z);
        }
        if (transform.position.x > roadLimit)
        {
            transform.position = new Vector3(roadLimit, transform.position.y, transform.position.z);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Obstacle"))
        {
            crashAudio.Play();
            wheelSlider.value -= 10;
            engineSlider.value -= 10;
            isSlow = true;
            backgroundScript.speedMovement = 0.5f;
            // Slows the background and every MoveDown object to 0.5. SpeedDown sets both to 3
            // after two seconds.
            GameController.speed = 0.5f;
            DestroyAllObjects();
            StartCoroutine(SpeedDown());
            isSlow = false;
        }
        if (other.gameObject.CompareTag("Oil"))
        {
            fuelAudio.Play();
            fuelSlider.value += 10;
            Destroy(other.gameObject);
            StartCoroutine(ShowTextOil());
        }
        if (other.gameObject.CompareTag("Boxes"))
        {
            DestroyAllObjects();
            backgroundScript.speedMovement = 0.5f;
            GameController.speed = 0.5f;
        }

    }

    IEnumerator ShowTextOil()
    {
        yield return new WaitForSeconds(2);
    }

    IEnumerator SpeedDown()
    {
        yield return new WaitForSeconds(2);
        backgroundScript.speedMovement = 3;
        GameController.speed = 3f;
    }

    public void DestroyAllObjects()
    {
        // Both tag lists are collected before anything is destroyed, and Destroy takes effect at
        // the end of the frame.
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
        GameObject[] oils = GameObject.FindGameObjectsWithTag("Oil");

        for (int i = 0; i < obstacles.Length; i++)
        {
            Destroy(obstacles[i]);
        }
        for (int i = 0; i < oils.Length; i++)
        {
            Destroy(oils[i]);
        }
    }

    public void DestroyOtherObjects()
    {
        GameObject[] tree = GameObject.FindGameObjectsWithTag("Tree");
        GameObject[] boxes = GameObject.FindGameObjectsWithTag("Boxes");

        for (int i = 0; i < tree.Length; i++)
        {
            Destroy(tree[i]);
        }
        for (int i = 0; i < boxes.Length; i++)
        {
            Destroy(boxes[i]);
        }
    }

    void TimerCountdown()
    {
        // These fixed amounts are taken every FixedUpdate, so at 50 steps per second fuel drops by
        // 4 each second.
        fuelSlider.value -= 0.08f;
        wheelSlider.value -= 0.035f;
        engineSlider.value -=  0.025f;
    }

    void GameOver()
    {
        // A single empty slider or the shared timer reaching zero is enough to end the game.
        if (fuelSlider.value <= 0 || wheelSlider.value <= 0 || engineSlider.value <= 0 || GameController.time <= 0)
        {
            SceneManager.LoadScene("GameOverScene");
        } 
    }
}

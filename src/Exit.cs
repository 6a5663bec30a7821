using UnityEngine;

public class Exit : MonoBehaviour
{
    public GameObject BoxesScene;
    public GameObject RunningScene;

    // Start is called before the first frame update
    void Start()
    {
        BoxesScene = GameObject.FindGameObjectWithTag("BoxesScene");
    }

    // Update is called once per frame
    void Update()
    {
        // Once time runs out, the box stop is left automatically.
        if (GameController.time <= 0) ExitFromBoxes();
    }

    void OnMouseDown()
    {
        ExitFromBoxes();
    }

    private void ExitFromBoxes()
    {
        // Resets the shared scroll speed, which was lowered to 0.5 on reaching the box stop.
        GameController.speed = 5;
        Instantiate(RunningScene).SetActive(true);
        Destroy(BoxesScene);
    }
}

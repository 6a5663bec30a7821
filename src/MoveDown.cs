using UnityEngine;

public class MoveDown : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Uses the shared static speed, so collisions and box stops slow every scrolling object
        // together.
        transform.Translate(Vector3.down * Time.deltaTime * GameController.speed);
    }
}

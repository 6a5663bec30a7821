using UnityEngine;

public class Background : MonoBehaviour
{
    public float speedMovement = 2f;
    public float repetition = 5f;
    private Vector3 startPos;
    private float colliderHeight;
    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
        colliderHeight = GetComponent<BoxCollider2D>().size.y;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.down * speedMovement * Time.deltaTime);

        // Wraps back to the start once it has moved past the collider height scaled by repetition.
        if (transform.position.y  < startPos.y - colliderHeight * repetition)
        {
            transform.position = startPos;
        }
    }
}

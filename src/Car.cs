using UnityEngine;
using UnityEngine.UI;

public class Car : MonoBehaviour
{
    public int money = 0;
    public Text text;

    // Start is called before the first frame update
    void Start()
    {
        // Clears rocks, oil, trees and box stops left over from the road when this car view
        // starts.
        GameObject.Find("Player").GetComponent<PlayerController>().DestroyAllObjects();
        GameObject.Find("Player").GetComponent<PlayerController>().DestroyOtherObjects();
        // Shows one less than winCount as the target, so with winCount 6 it reads "Box n of 5".
        text.text = "Box " + GameController.boxesCount + " of " + (GameController.winCount - 1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

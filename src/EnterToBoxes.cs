/*
 * Switches from the running scene to the boxes scene when the player reaches this object. The
 * trigger raises two walls, and the solid collision clones the boxes scene and destroys the
 * running scene.
 */
using System;
using UnityEngine;

public class EnterToBoxes : MonoBehaviour
{
    public GameObject BoxesScene;
    public GameObject RunningScene;
    public GameObject wall1, wall2;

    // Start is called before the first frame update
    void Start()
    {
        RunningScene = GameObject.FindGameObjectWithTag("RunningScene");
        // FindObjectsOfTypeAll also returns inactive objects, so an inactive BoxesScene can still
        // be found by name.
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfTypeAll(typeof(GameObject)))
        {
            if (go.name == "BoxesScene") BoxesScene = go;
        }

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            wall1.SetActive(true);
            wall2.SetActive(true);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Instantiate(BoxesScene).SetActive(true);
            Destroy(RunningScene);
        }
    }

}

using PathologicalGames;
using UnityEngine;

public class KunaiRasengan : MonoBehaviour
{
    public float speed;

    // Update is called once per frame
    void Update()
    {
        // Moves along its own right axis at speed units per second, independent of frame rate.
        transform.Translate(Vector3.right * Time.deltaTime * speed);
    }
}

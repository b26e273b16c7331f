/*
 * Spins the object about Z by 4*speed degrees every frame.
 */
using UnityEngine;
using PathologicalGames;
public class MoveFollowPlayer : MonoBehaviour
{
    public Transform Player;
    public float speed;
    void Update()
    {
        transform.localEulerAngles += new Vector3(0, 0, 4) * speed;
    }
}

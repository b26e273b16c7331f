/*
 * Each frame the camera moves a Time.deltaTime times speed fraction of the remaining distance
 * toward PlayerBoss, z included.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
	public float speed;

	public GameObject PlayerBoss;

	private void Start()
	{
	}

	private void Update()
	{
		transform.position = Vector3.Lerp(transform.position, PlayerBoss.transform.position, Time.deltaTime * speed);
	}
}

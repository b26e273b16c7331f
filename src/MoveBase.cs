using UnityEngine;

public class MoveBase : MonoBehaviour {
    public Vector3 Direct = Vector3.left;
    public float Speed = 5;

    // Use this for initialization
    public virtual void Start () {
		
	}

    // Update is called once per frame
    public virtual void Update () {
        // Moves Speed units per second along Direct in local space.
        transform.Translate(Direct * Speed * Time.deltaTime);
    }
}

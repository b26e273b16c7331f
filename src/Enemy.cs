/*
 * A pooled enemy that floats with zero gravity after each enable. It starts falling at gravity
 * scale 5 when it touches a "checkin" trigger, and it is despawned to the "enemy" pool when it
 * touches a "checkout" trigger.
 */
using PathologicalGames;
using UnityEngine;

public class Enemy : ItemBase
{
    private Rigidbody2D _rigidbody2D;
    public bool checkin = false;
    
    public virtual void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }
    public virtual void Start ()
    {

    }
	
    public virtual void OnEnable()
    {
        _rigidbody2D.gravityScale = 0;
    }
    public virtual void OnTriggerEnter2D(Collider2D other)
	{
        if (other.tag == "checkin")
        {
            _rigidbody2D.gravityScale = 5;
            checkin = true;
        }
        else if (other.tag == "checkout")
        {
            PoolManager.Pools["enemy"].Despawn(transform);
            checkin = false;
        }
    }
}

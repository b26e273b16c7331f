/*
 * Projectile that moves through its base class and removes itself on touching the player.
 */
using UnityEngine;

public class ShukakuBullet : MoveBase
{
    public GameObject Effect;

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    private void OnTriggerEnter2D(Collider2D collider2)
    {
        // Matches by object name, so only a collider named exactly "Player" counts.
        if (collider2.name == "Player")
        {
            Destroy(gameObject);
        }
    }
}

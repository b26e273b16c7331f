/*
 * Pooled ground piece rescaled on each enable, width 3 or 4 (the int Range excludes 5) and height
 * 2 to 2.5, and despawned at a checkout trigger.
 */
using PathologicalGames;
using UnityEngine;

public class Ground : ItemBase
{
   private void OnEnable()
   {
      transform.localScale = new Vector3(Random.Range(3, 5), Random.Range(2f, 2.5f), 1);
   }

   void OnTriggerEnter2D(Collider2D other)
   {
      if (other.tag == "checkout")
      {
         PoolManager.Pools["ground"].Despawn(transform);
      }
   }
}

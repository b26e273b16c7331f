/*
 * Returns a pooled object to a pool one second after each enable: pool "vukhi" when id is 1,
 * otherwise pool "Effect".
 */
using PathologicalGames;
using System.Collections;
using UnityEngine;

public class DespawnEffect : MonoBehaviour
{
    public int id;
    private void OnEnable()
    {
        StartCoroutine(Despawn());
    }
    IEnumerator Despawn()
    {
        yield return new WaitForSeconds(1f);
        if (id == 1)
            PoolManager.Pools["vukhi"].Despawn(transform);
        else PoolManager.Pools["Effect"].Despawn(transform);
    }
}

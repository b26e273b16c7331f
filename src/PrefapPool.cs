using UnityEngine;
using PathologicalGames;

/// <summary>
/// Builds the named SpawnPools once for the whole app and keeps them across scene loads. A copy
/// created on a later scene load sees the static flag and destroys itself. Each pool is filled with
/// every prefab found in the Resources folder of the same name, so those names must match the names
/// other scripts look up, such as "Effect" and poolBoss.
/// </summary>
public class PrefapPool : MonoBehaviour {
    public const string strEnemy = "enemy";
    public const string strVuKhi = "vukhi";
    public const string strGround = "ground";
    public const string poolBoss = "poolboss";
    public static PrefapPool Instance;
    static bool _isLoaded = false;
    // Use this for initialization
    void Awake()
    {
        if (!_isLoaded)
        {
            Instance = this;
            _isLoaded = true;
            AddPool(strEnemy);
            AddPool(strVuKhi);
            AddPool(strGround);
            AddPool(poolBoss);
            AddPool("Effect");
            AddPool("backgroud");
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void AddPool(string strName)
    {
        // Each pool gets its own GameObject, parented under this persistent object.
        GameObject pool = new GameObject(strName);
        DontDestroyOnLoad(pool);
        pool.transform.parent = transform;
        SpawnPool sp = pool.AddComponent<SpawnPool>();
        // Loads from a Resources folder named strName; an empty or missing folder leaves the pool
        // with no prefabs.
        GameObject[] list = Resources.LoadAll<GameObject>(strName);
        for (int i = 0; i < list.Length; i++)
        {
            sp._perPrefabPoolOptions.Add(new PrefabPool(list[i].transform));
        }
    }
}

// Stand-in for PathologicalGames' PoolManager, which is not on these machines: pools by name whose
// Spawn hands back a copy of the prefab at a position. Not the plug-in.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool
    {
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform instance = Object.Instantiate(prefab.gameObject).transform;
            instance.position = pos;
            return instance;
        }
    }
}

// Stand-in for NGUI's NGUITools, which is not on these machines: AddChild alone. Not NGUI.
using UnityEngine;

public static class NGUITools
{
    // A copy of the prefab under the parent.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        return child;
    }
}

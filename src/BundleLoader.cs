using UnityEngine;

/// <summary>
/// A prefab's instance keeps the prefab's name, so it can be found by it.
/// </summary>
public class BundleLoader
{
    public static readonly BundleLoader Instance = new BundleLoader();

    public GameObject InstantiatePrefab(string bundle, string name)
    {
        GameObject instance = Object.Instantiate(AssetBundle.LoadFromFile(bundle).LoadAsset<GameObject>(name));
        instance.name = name;
        return instance;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アセットバンドル管理
/// Bundles are loaded once from StreamingAssets/AssetBundles and kept.
/// </summary>
public class AssetBundleSimulator
{
	public static readonly AssetBundleSimulator Instance = new AssetBundleSimulator();

	private string bundlePath;
	private readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	public void Init()
	{
		bundlePath = Application.streamingAssetsPath + "/AssetBundles";
	}

	public AssetBundle GetAssetBundle(string bundleName)
	{
		AssetBundle bundle;
		if (!bundles.TryGetValue(bundleName, out bundle))
		{
			bundle = AssetBundle.LoadFromFile(bundlePath + "/" + bundleName);
			if (bundle != null)
				bundles[bundleName] = bundle;
		}
		return bundle;
	}

	/// <summary>
	/// null when the bundle or the asset is missing.
	/// </summary>
	public T LoadAsset<T>(string bundleName, string assetName) where T : Object
	{
		var bundle = GetAssetBundle(bundleName);
		return bundle == null ? null : bundle.LoadAsset<T>(assetName);
	}
}

// Stand-in for SimpleFramework's ResourceManager: opens asset bundles from the framework's data
// folder (Util.DataPath + "<name>.assetbundle", which the engine reads as the folder
// StreamingAssets/<name>) and keeps each open bundle in `bundles`, keyed by its lower-case name
// with the ".assetbundle" ending.
using System.Collections.Generic;
using UnityEngine;

namespace SimpleFramework.Manager
{
	public class ResourceManager : MonoBehaviour
	{
		public Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

		/// <summary>The bundle abname ("gamescmj/prefab" or "gamescmj/prefab.assetbundle"), opened once; null when absent.</summary>
		public AssetBundle LoadAssetBundle(string abname)
		{
			string key = abname.ToLower();
			if (!key.EndsWith(".assetbundle"))
			{
				key += ".assetbundle";
			}
			AssetBundle bundle;
			if (bundles.TryGetValue(key, out bundle) && bundle != null)
			{
				return bundle;
			}
			bundle = AssetBundle.LoadFromFile(Util.DataPath + key);
			if (bundle != null)
			{
				bundles[key] = bundle;
			}
			return bundle;
		}

		/// <summary>The asset assetname of the bundle abname, or null.</summary>
		public Object LoadAsset(string abname, string assetname)
		{
			AssetBundle bundle = LoadAssetBundle(abname);
			return bundle != null ? bundle.LoadAsset(assetname) : null;
		}
	}
}

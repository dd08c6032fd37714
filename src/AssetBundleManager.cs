/*
 * Keeps a registry of asset bundles, filled either synchronously from a file under the base path
 * or by a coroutine download, and serves asset loads and unloads from it. Every method builds its
 * key by appending the integer 1 to the name as text, so entries are found only under keys built
 * that way. The constructor publishes the newest instance through the static Instance field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AssetBundleManager
{
	private class BundleEntry
	{
		public AssetBundle Bundle;
		public int Version;
		public string Url;
		public BundleEntry(string strUrlIn, int intVersionIn)
		{
			this.Url = strUrlIn;
			this.Version = intVersionIn;
		}
	}
	private const int BundleVersion = 1;
	public static AssetBundleManager Instance;
	private Dictionary<string, AssetBundleManager.BundleEntry> bundles = new Dictionary<string, AssetBundleManager.BundleEntry>();
	private HashSet<string> loadedBundles = new HashSet<string>();
	private Dictionary<string, string> assetPathMapping;
	private string altPostfix;
	public AssetBundleManager(string _altPostfix, Dictionary<string, string> _assetPathMapping)
	{
		this.altPostfix = _altPostfix;
		this.assetPathMapping = _assetPathMapping;
		AssetBundleManager.Instance = this;
	}
	public void ClearBundles()
	{
		this.bundles.Clear();
	}
	public void StartLoadBundle(string _name, string _url, MonoBehaviour _mono)
	{
		_mono.StartCoroutine(this.LoadBundleRoutine(_name, _url));
	}
	public void LoadBundle(string _name)
	{
		this.LoadBundleFromFile(_name);
	}
	public float GetLoadProgress()
	{
		// Only coroutine downloads add to loadedBundles, so file loads count in the denominator
		// but never in the numerator.
		return (float)this.loadedBundles.Count / (float)this.bundles.Count;
	}
	public UnityEngine.Object LoadAsset(string _bundleName, string _objName)
	{
		var key = _bundleName + 1;
		AssetBundleManager.BundleEntry entry;
		// Gives null for unknown names and for downloads whose bundle has not been assigned yet.
		if (!this.bundles.TryGetValue(key, out entry) || entry.Bundle == null)
		{
			return null;
		}
		UnityEngine.Object result = entry.Bundle.Load(GameUtils.StripFileExtension(_objName));
		return result;
	}
	private void LoadBundleFromFile(string _name)
	{
		string path = GameUtils.GetBasePath() + "/Data/Bundles/" + _name + this.altPostfix;
		AssetBundle assetBundle = AssetBundle.CreateFromFile(path);
		AssetBundleManager.BundleEntry entry = new AssetBundleManager.BundleEntry(path, 1);
		entry.Bundle = assetBundle;
		var key = _name + 1;
		// Dictionary.Add throws if the same name is loaded from file twice.
		this.bundles.Add(key, entry);
	}
	private IEnumerator LoadBundleRoutine(string _name, string _url)
	{
		string key = _name + 1;
		if (this.bundles.ContainsKey(key))
		{
			yield break;
		}
		var entry = new AssetBundleManager.BundleEntry(_url, 1);
		// Registering before the download starts makes a repeat request for the same name stop at
		// the check above.
		this.bundles.Add(key, entry);
		using (WWW www = new WWW(_url))
		{
			yield return www;
			var notLoaded = !this.loadedBundles.Contains(key);
			if (notLoaded)
			{
				this.loadedBundles.Add(key);
			}
			entry.Bundle = www.assetBundle;
		}
	}
	public void UnloadBundle(string _name)
	{
		var key = _name + 1;
		AssetBundleManager.BundleEntry entry;
		bool missing = !this.bundles.TryGetValue(key, out entry);
		if (!missing)
		{
			// Unload(false) frees the bundle but keeps objects already loaded from it.
			entry.Bundle.Unload(false);
			entry.Bundle = null;
			this.bundles.Remove(key);
		}
	}
}

/*
 * Loads assets through Resources and caches them by path, tagging each entry with a group name so
 * that a whole group can be unloaded at once. The group is overrideResGroupName or, when that is
 * empty, the static name last set by SetResourceGroupName.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResLoader : MonoBehaviour {
	class LoadedRes {
		public Object resObj;
		public string resGroupName = string.Empty;
	}
	Dictionary<string, LoadedRes> resourceCache = new Dictionary<string, LoadedRes>();

	static ResLoader ins;
	public static ResLoader Ins {
		get {
			return ins;
		}
	}

	/// <summary>
	/// Only the first ResLoader to wake becomes Ins, and Ins stays null until one has woken.
	/// </summary>
	void Awake() {
		if (ins == null) {
			ins = GetComponent<ResLoader> ();
		}
	}

	static string curResGroup = string.Empty;
	/// <summary>
	/// A cached path is returned as T without reloading, whatever caching is. When caching is false
	/// the result is not stored, so the next call loads it again.
	/// </summary>
	public T Load<T>( string path, bool caching = true, string overrideResGroupName = "" ) where T : Object {
		LoadedRes loadedRes;
		if ( resourceCache.TryGetValue( path, out loadedRes ) ) {
			return loadedRes.resObj as T;
		}
		T result = Resources.Load<T>( path );
		if ( caching ) {
			var res = new LoadedRes();
			res.resObj = result;
			if ( overrideResGroupName != string.Empty ) {
				res.resGroupName = overrideResGroupName;
			} else {
				res.resGroupName = curResGroup;
			}
			// A failed load is cached as well, because the null result is stored under its path.
			resourceCache.Add( path, res );
		}
		return result;
	}
	public static void SetResourceGroupName( string name ) {
		curResGroup = name;
	}
	public void UnloadResGroup( string groupName ) {
		// Keys are collected first because removing entries from resourceCache while enumerating
		// it would throw.
		List<string> allKeyHaveToUnload = new List<string> ();
		foreach (KeyValuePair<string,LoadedRes> item in this.resourceCache) {
			if (item.Value.resGroupName == groupName) {
				allKeyHaveToUnload.Add (item.Key);
			}
		}

		foreach (var key in allKeyHaveToUnload) {
			UnLoad (key);
		}
	}
	public void UnLoad( string path ) {
		LoadedRes loadedRes;
		if ( resourceCache.TryGetValue( path, out loadedRes ) ) {
			Resources.UnloadAsset( loadedRes.resObj );
			resourceCache.Remove( path );
		}
	}
}

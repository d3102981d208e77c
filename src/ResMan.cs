/*
 * Loads assets through Resources and caches them by path together with a group name. UnLoad fires
 * an event naming the assets that belong to the given groups, then drops their entries and asks
 * Resources to free unused assets.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResMan : AutoGenManagers<ResMan> {
	private class ResObj {
		public Object obj;
		public string belongToGroupName = string.Empty;
		public ResObj( Object obj, string belongToGroupName ) {
			this.obj = obj;
			this.belongToGroupName = belongToGroupName;
		}
	}
	Dictionary<string, ResObj> dicResMapping = new Dictionary<string, ResObj>();
	/// <summary>
	/// A path is loaded only once, so a later call with another group name keeps the first group. A
	/// missing asset is cached as null and is logged on every call.
	/// </summary>
	public Object LoadOrGet( string path, string belongToGroupName = "" ) {
		ResObj resObj = null;
		if ( !dicResMapping.TryGetValue( path, out resObj ) ) {
			resObj = new ResObj( Resources.Load( path ), belongToGroupName );
			dicResMapping.Add( path, resObj );
		}
		if ( resObj.obj == null ) {
			Debug.LogError( "Can not get res at path : " + path );
		}
		return resObj.obj;
	}
	/// <summary>
	/// For example, UnLoad("menu", "level1") removes every entry in either group. Entries loaded
	/// with the default empty group go only when "" is passed.
	/// </summary>
	public void UnLoad( params string[] resGroupName ) {
		List<string> allPathHaveToRemove = new List<string>();
		List<string> allResNameToFire = new List<string> ();
		List<string> resGroupNames = new List<string>( resGroupName );
		foreach ( KeyValuePair<string, ResObj> file in dicResMapping ) {
			if ( resGroupNames.Contains( file.Value.belongToGroupName ) ) {
				allPathHaveToRemove.Add( file.Key );
				if ( file.Value.obj != null ) {
					allResNameToFire.Add (file.Value.obj.name);
				}
			}
		}
		// Fired before the removal, with names only for entries whose object is not null.
		Evt.Ins.Fire (ZMCConst.GameEvent.OnAssetStartToUnLoad.ToString(), allResNameToFire);
		for ( int i = 0; i < allPathHaveToRemove.Count; i++) {
			dicResMapping.Remove ( allPathHaveToRemove [i]);
		}
		Resources.UnloadUnusedAssets ();
	}
}

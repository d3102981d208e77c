/*
 * Keeps three static registries of handlers for string commands: a single global handler per
 * command, one handler per command per GameObject, and lists of notify handlers per command per
 * GameObject. The Register methods fill them and give the owning GameObject's DestroyCB a delegate
 * that removes that object's entry. Get, GetDefaut, Get<T> and Notify look handlers up and call
 * them. Because the dictionaries are static, every Req instance, including Ins, shares them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Req {
	/// <summary>
	/// Pairs a command with its handler in a GameObject's list, so per-object lookups find it by a
	/// linear search on cmd.
	/// </summary>
	private class HandlerInfo {
		public string cmd;
		public ReqHandler handlerDel;
		public HandlerInfo( string cmd, ReqHandler handlerDel ) {
			this.cmd = cmd;
			this.handlerDel = handlerDel;
		}
	}
	private class EvtCache {
		public GameObject registerGO;
		public string cmd;
		public object[] datum;
		public EvtCache( GameObject handlerRegister, string cmd, object[] datum ){
			this.registerGO = handlerRegister;
			this.cmd = cmd;
			this.datum = datum;
		}
	}
	/// <summary>
	/// Handlers take any number of arguments and may return a value; Notify discards whatever they
	/// return.
	/// </summary>
	public delegate object ReqHandler( params object[] data );
	static Dictionary<string, ReqHandler> dicReqHandler = new Dictionary<string, ReqHandler>();
	static Dictionary<GameObject, List<HandlerInfo>> dicUniqueReqHandler = new Dictionary<GameObject, List<HandlerInfo>>();
	private static Dictionary<GameObject, Dictionary<string, List<HandlerInfo>>> dicReqHandlerGO = new Dictionary<GameObject, Dictionary<string, List<HandlerInfo>>>();

	static Req ins;
	public Req() {		

	}
	/// <summary>
	/// Ins is created on first access and holds no state of its own, so it only gives shared access
	/// to the static registries.
	/// </summary>
	public static Req Ins {
		get {
			if ( ins == null ) {
				ins = new Req();
			}
			return ins;
		}
	}
	/// <summary>
	/// Looks only in the global registry and passes data on as the same array. It returns null both
	/// when no handler exists and when the handler returns null.
	/// </summary>
	public object Get( string reqCmd, params object[] data ) {
		ReqHandler handler;
		if ( dicReqHandler.TryGetValue( reqCmd, out handler ) ) {
			return handler.Invoke( data );
		}
		return null;
	}
	/// <summary>
	/// data is a single object, so the handler receives it wrapped in a one-element array.
	/// defaultValue is returned only when no global handler exists.
	/// </summary>
	public object GetDefaut( string reqCmd, object data, object defaultValue = null ) {
		ReqHandler handler;
		if ( dicReqHandler.TryGetValue( reqCmd, out handler ) ) {
			return handler( data );
		}
		return defaultValue;
	}
	/// <summary>
	/// Calls the first entry in fromGO's list whose cmd matches; RegisterHandle(GameObject, ...)
	/// keeps at most one entry per command.
	/// </summary>
	public object Get( GameObject fromGO, string reqCmd, params object[] data ) {
		List<HandlerInfo> allHandlerInfos = null;
		if ( dicUniqueReqHandler.TryGetValue( fromGO, out allHandlerInfos ) ) {
			foreach ( var handlerInfo in allHandlerInfos ) {
				if ( handlerInfo.cmd == reqCmd ) {
					return handlerInfo.handlerDel.Invoke( data );
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Does the same lookup as the object-returning overload, wraps data as one argument and casts
	/// the result to T. For example, with no entry for reqCmd, Get&lt;int&gt;(go, "x", null, 5)
	/// returns 5.
	/// </summary>
	public T Get<T> ( GameObject fromGO, string reqCmd, object data = null, T defaultValue = default(T) ) {
		List<HandlerInfo> allHandlerInfos = null;
		if ( dicUniqueReqHandler.TryGetValue( fromGO, out allHandlerInfos ) ) {
			foreach ( var handlerInfo in allHandlerInfos ) {
				if ( handlerInfo.cmd == reqCmd ) {
					return (T)handlerInfo.handlerDel( data );
				}
			}
		}
		return defaultValue;
	}

	/// <summary>
	/// Calls every handler for reqCmd on gameObj in registration order, ignores their results and
	/// always returns null.
	/// </summary>
	public object Notify( GameObject gameObj, string reqCmd, params object[] data ) {
		Dictionary<string, List<HandlerInfo>> allHandlerInfosOfGO;
		if ( dicReqHandlerGO.TryGetValue(gameObj, out allHandlerInfosOfGO) ) {
			List<HandlerInfo> allHandlerInfosOfCMD;
			if ( allHandlerInfosOfGO.TryGetValue(reqCmd, out allHandlerInfosOfCMD) ) {
				foreach (HandlerInfo handlerInfo in allHandlerInfosOfCMD) {
					handlerInfo.handlerDel(data);
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Dictionary.Add throws if reqCmd already has a global handler. If handlerGO is null, no
	/// removal delegate is attached.
	/// </summary>
	public void RegisterHandle( string reqCmd, ReqHandler handler, GameObject handlerGO ) {
		dicReqHandler.Add( reqCmd, handler );
		if ( handlerGO != null ) {
			DestroyCB destroyCB = handlerGO.GetComponent<DestroyCB>();
			if (destroyCB == null) {
				destroyCB = handlerGO.AddComponent<DestroyCB> ();
			}
			destroyCB.AddOnDestroyCB (delegate {
				dicReqHandler.Remove(reqCmd);
			});

		}
	}

	public void RegisterNotify(GameObject handlerGO, string reqCmd, ReqHandler handler){
		Dictionary<string, List<HandlerInfo>> allHandlersOfGO;
		if ( !dicReqHandlerGO.TryGetValue( handlerGO, out allHandlersOfGO ) ) {
			allHandlersOfGO = new Dictionary<string, List<HandlerInfo>>();
			dicReqHandlerGO.Add( handlerGO, allHandlersOfGO );
		}
		List<HandlerInfo> allHandlersOfCMD;
		if ( !allHandlersOfGO.TryGetValue(reqCmd, out allHandlersOfCMD) ) {
			allHandlersOfCMD = new List<HandlerInfo>();
			allHandlersOfGO.Add(reqCmd, allHandlersOfCMD);
		}
		allHandlersOfCMD.Add(new HandlerInfo(reqCmd, handler));

		// Each call adds another delegate, and each one removes handlerGO's whole entry, so all of
		// that object's commands go at once.
		DestroyCB destroyCB = handlerGO.GetComponent<DestroyCB>();
		if (destroyCB == null) {
			destroyCB = handlerGO.AddComponent<DestroyCB> ();
		}
		destroyCB.AddOnDestroyCB (delegate {
			dicReqHandlerGO.Remove( handlerGO );
		});
  	}

	/// <summary>
	/// Only the first registration for gameObj attaches the DestroyCB delegate, because later calls
	/// find the list already there.
	/// </summary>
	public void RegisterHandle(GameObject gameObj, string reqCmd, ReqHandler handler) {
		List<HandlerInfo> allHandlerInfos;
		if ( !dicUniqueReqHandler.TryGetValue( gameObj, out allHandlerInfos ) ) {
			allHandlerInfos = new List<HandlerInfo>();
			dicUniqueReqHandler.Add( gameObj, allHandlerInfos );
			DestroyCB destroyCB = gameObj.GetComponent<DestroyCB>();
			if (destroyCB == null) {
				destroyCB = gameObj.AddComponent<DestroyCB> ();
			}
			destroyCB.AddOnDestroyCB (delegate {
				dicUniqueReqHandler.Remove( gameObj );
			});
		}
		// A second registration of the same command on the same object is logged and ignored, so
		// the first handler stays.
		foreach ( var handlerInfo in allHandlerInfos ) {
			if ( handlerInfo.cmd == reqCmd ) {
				Debug.LogError( string.Format( "reqCmd : {0} Already register at game obj : {1}", reqCmd, gameObj.name ) );
				return;
			}
		}
		allHandlerInfos.Add( new HandlerInfo( reqCmd, handler ) );
	}
}

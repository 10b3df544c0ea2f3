/*
 * Loads named Lua modules through LuaProxy and routes Unity messages to functions in them. On
 * Awake, InitScript requires each module and caches its table, then calls the module's Awake once.
 * For every other key that names a known message, it attaches the matching "Lua"-prefixed
 * BaseMessage component and registers itself there; those components call back into
 * ThisCallFunction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

public class LuaScript : MonoBehaviour {
	/// <summary>
	/// Shared by all instances and built once, on the first InitScript; a Lua function is wired
	/// only if its name is present here with true.
	/// </summary>
	public static  Dictionary<string,bool> m_MessageList;
	
	/// <summary>
	/// Maps a module name to its last loaded table; a null entry marks a module without a table,
	/// which ThisCallFunction skips.
	/// </summary>
	public Dictionary<string,ListDictionary> m_LuaTableDict = new Dictionary<string, ListDictionary> ();
	public List<string> m_ScriptList = new List<string>();
	
	public static void InitMessageList()
	{
		if (null != m_MessageList)
			return;
		
		m_MessageList = new Dictionary<string,bool> ();
		
		m_MessageList ["Awake"] = true;
		m_MessageList ["Update"] = true;
		m_MessageList ["Start"] = true;
		m_MessageList ["FixedUpdate"] = true;
		m_MessageList ["LateUpdate"] = true;
		m_MessageList ["OnAnimatorIK"] = true;
		m_MessageList ["OnAnimatorMove"] = true;
		m_MessageList ["OnApplicationFocus"] = true;
		m_MessageList ["OnApplicationPause"] = true;
		m_MessageList ["OnApplicationQuit"] = true;
		m_MessageList ["OnAudioFilterRead"] = true;
		m_MessageList ["OnBecameInvisible"] = true;
		m_MessageList ["OnBecameVisible"] = true;
		m_MessageList ["OnCollisionEnter"] = true;
		m_MessageList ["OnCollisionEnter2D"] = true;
		m_MessageList ["OnCollisionExit"] = true;
		m_MessageList ["OnCollisionExit2D"] = true;
		m_MessageList ["OnCollisionStay"] = true;
		m_MessageList ["OnCollisionStay2D"] = true;
		m_MessageList ["OnConnectedToServer"] = true;
		m_MessageList ["OnControllerColliderHit"] = true;
		m_MessageList ["OnDestroy"] = true;
		m_MessageList ["OnDisable"] = true;
		m_MessageList ["OnDisconnectedFromServer"] = true;
		m_MessageList ["OnDrawGizmos"] = true;
		m_MessageList ["OnDrawGizmosSelected"] = true;
		m_MessageList ["OnEnable"] = true;
		m_MessageList ["OnFailedToConnect"] = true;
		m_MessageList ["OnFailedToConnectToMasterServer"] = true;
		m_MessageList ["OnGUI"] = true;
		m_MessageList ["OnJointBreak"] = true;
		m_MessageList ["OnLevelWasLoaded"] = true;
		m_MessageList ["OnMasterServerEvent"] = true;
		m_MessageList ["OnMouseDown"] = true;
		m_MessageList ["OnMouseDrag"] = true;
		m_MessageList ["OnMouseEnter"] = true;
		m_MessageList ["OnMouseExit"] = true;
		m_MessageList ["OnMouseOver"] = true;
		m_MessageList ["OnMouseUp"] = true;
		m_MessageList ["OnMouseUpAsButton"] = true;
		m_MessageList ["OnNetworkInstantiate"] = true;
		m_MessageList ["OnParticleCollision"] = true;
		m_MessageList ["OnPlayerConnected"] = true;
		m_MessageList ["OnPlayerDisconnected"] = true;
		m_MessageList ["OnMasterServerEvent"] = true;
		m_MessageList ["OnPostRender"] = true;
		m_MessageList ["OnSerializeNetworkView"] = true;
		m_MessageList ["OnServerInitialized"] = true;
		m_MessageList ["OnTriggerEnter"] = true;
		m_MessageList ["OnTriggerEnter2D"] = true;
		m_MessageList ["OnTriggerExit"] = true;
		m_MessageList ["OnTriggerExit2D"] = true;
		m_MessageList ["OnTriggerStay"] = true;
		m_MessageList ["OnTriggerStay2D"] = true;
		m_MessageList ["OnWillRenderObject"] = true;
		m_MessageList ["Reset"] = true;
	}
	
	public void InitScript()
	{
		InitMessageList ();
		
		if (m_ScriptList.Count < 1)
			return;
		
		LuaProxy proxy = LuaProxy.GetInstance ();
		ListDictionary table = null;
		BaseMessage message = null;
		string sMsgName = string.Empty;

		// Iterates a copy so Lua code run from Awake can change m_ScriptList without breaking the
		// loop.
		List<string> t_Copy = new List<string> (m_ScriptList);
		foreach (string script in t_Copy)
		{
			//Get Script
			bool bFirstLoad = true;
			// A cached module was loaded by an earlier InitScript, so its Awake does not run
			// again; repeated wiring is harmless because BaseMessage.AddScript ignores duplicates.
			if( m_LuaTableDict.ContainsKey(script) )
			{
				bFirstLoad = false;
			}
			proxy.Require(script);
			table = proxy.GetLuaTableDict(script);
			m_LuaTableDict[script] = table;
			if (null == table)
				continue;
			foreach (string key in table.Keys)
			{
				if (false == m_MessageList.ContainsKey(key) || false == m_MessageList[key])
					continue;
				
				sMsgName = "Lua" + key;
				// Example: for module "Player" with keys Awake, Update and helper, this calls
				// Player.Awake(this) on first load and makes sure a LuaUpdate component holds this
				// script; helper is skipped because it is not in m_MessageList.
				if( key == "Awake" )
				{
					if( bFirstLoad )
					{
						proxy.CallFunction(string.Format("{0}.{1}",script, key),this);
					}
				}
				else
				{
					// An existing component is reused, so one component serves every LuaScript on
					// the object.
					message = gameObject.GetComponent(sMsgName) as BaseMessage;
					if (null == message)
						message = gameObject.AddComponent(sMsgName) as BaseMessage;
					message.AddScript( this );
				}
			}
		}
	}
	
	public void ThisCallFunction(string sFunc, params object[] args )
	{
		LuaProxy proxy = LuaProxy.GetInstance ();
		ListDictionary table = null;
		
		// Follows list order, so a module listed twice is called twice per message.
		List<string> t_Copy = new List<string> (m_ScriptList);
		foreach(string script in t_Copy)		
		{
			if( false == m_LuaTableDict.ContainsKey( script ) )
				continue;
			
			table = m_LuaTableDict[script];
			if( null == table || false == table.Contains(sFunc) )
				continue;
			proxy.CallFunction( string.Format("{0}.{1}", script, sFunc), args );
		}
	}
	
	/// <summary>
	/// Only records the name; the module loads the next time InitScript runs.
	/// </summary>
	public void AddScript(string sScriptName)
	{
		m_ScriptList.Add (sScriptName);
	}
	
	/// <summary>
	/// Drops every occurrence of the name along with its cached table, so later messages skip it;
	/// the BaseMessage components keep this LuaScript registered.
	/// </summary>
	public void RemoveScript(string sScriptName)
	{
		List<string> t_NewList = new List<string>();
		
		foreach( string script in m_ScriptList )
		{ 
			if( script == sScriptName )
				continue;
			
			t_NewList.Add( script );
		}
		
		m_ScriptList = t_NewList;
		
		if( m_LuaTableDict.ContainsKey(sScriptName) )
		{
			m_LuaTableDict.Remove(sScriptName);
		}
	}

    /// <summary>
    /// Unregisters from every BaseMessage on the object so that none of them calls into this
    /// destroyed component.
    /// </summary>
    public void OnDestroy()
    {
        BaseMessage[] messages = GetComponents<BaseMessage>();
        foreach (BaseMessage message in messages)
        {
            message.RemoveScript(this);
        }
    }

    public void Awake()
    {
        InitScript();
    }
}

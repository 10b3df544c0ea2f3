/*
 * Each class is a Unity component that receives one engine message and relays it through
 * BaseMessage.ThisCallFunction under the same name, passing itself first and then the message's
 * own parameters. LuaScript.InitScript attaches these components by building the type name "Lua"
 * plus a Lua table key, so each class name must be "Lua" followed by exactly the message key it
 * serves. The classes hold no state beyond the inherited receiver list, and calls reach Lua
 * whenever Unity sends the message.
 */
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Unity also send messages such as Update, OnGUI and OnEnable while the
/// editor is not playing, so Lua handlers can run at edit time too.
/// </summary>
[ExecuteInEditMode]
public class LuaFixedUpdate : BaseMessage
{
    /// <summary>
    /// Runs at the fixed physics step, which can happen zero or several times per rendered frame;
    /// Lua receives this component as its only argument.
    /// </summary>
    void FixedUpdate()
    {
        ThisCallFunction("FixedUpdate", this);
    }
}

[ExecuteInEditMode]
public class LuaLateUpdate : BaseMessage
{
	void LateUpdate()
	{
		ThisCallFunction("LateUpdate", this);
	}
}

[ExecuteInEditMode]
public class LuaOnAnimatorIK : BaseMessage
{
	/// <summary>
	/// The layer index is boxed into the argument array, so the Lua handler receives (component,
	/// layerIndex).
	/// </summary>
	void OnAnimatorIK(int iLayerIndex)
	{
		ThisCallFunction("OnAnimatorIK", this, iLayerIndex);
	}
}

[ExecuteInEditMode]
public class LuaOnAnimatorMove : BaseMessage
{
	void OnAnimatorMove()
	{
		ThisCallFunction("OnAnimatorMove", this);
	}
}

[ExecuteInEditMode]
public class LuaOnApplicationFocus : BaseMessage
{
	/// <summary>
	/// The focus flag is boxed and passed as the second argument, after the component.
	/// </summary>
	void OnApplicationFocus(bool bFocusStatus)
	{
		ThisCallFunction("OnApplicationFocus", this, bFocusStatus);
	}
}

[ExecuteInEditMode]
public class LuaOnApplicationPause : BaseMessage
{
	void OnApplicationPause(bool bPauseStatus)
	{
		ThisCallFunction("OnApplicationPause", this, bPauseStatus);
	}
}

[ExecuteInEditMode]
public class LuaOnApplicationQuit : BaseMessage
{
	void OnApplicationQuit()
	{
		ThisCallFunction("OnApplicationQuit", this);
	}
}

[ExecuteInEditMode]
public class LuaOnAudioFilterRead : BaseMessage
{
	/// <summary>
	/// Unity calls this from its audio thread rather than the main thread, so this Lua call runs on
	/// that thread as well; the array reference itself goes into the arguments, followed by the
	/// channel count.
	/// </summary>
	void OnAudioFilterRead(float[] data, int iChannels)
	{
		ThisCallFunction("OnAudioFilterRead", this, data, iChannels);
	}
}

[ExecuteInEditMode]
public class LuaOnBecameInvisible : BaseMessage
{
	void OnBecameInvisible()
	{
		ThisCallFunction("OnBecameInvisible", this);
	}
}

[ExecuteInEditMode]
public class LuaOnBecameVisible : BaseMessage
{
	void OnBecameVisible()
	{
		ThisCallFunction("OnBecameVisible", this);
	}
}

[ExecuteInEditMode]
public class LuaOnCollisionEnter : BaseMessage
{
	void OnCollisionEnter(Collision collision)
	{
		// The Collision object is passed as received, so Lua gets (component, collision); the Exit
		// and Stay variants below follow the same shape.
		ThisCallFunction("OnCollisionEnter", this, collision);
	}
}

[ExecuteInEditMode]
public class LuaOnCollisionEnter2D : BaseMessage
{
	void OnCollisionEnter2D(Collision2D coll)
	{
		ThisCallFunction("OnCollisionEnter2D", this, coll);
	}
}

[ExecuteInEditMode]
public class LuaOnCollisionExit : BaseMessage
{
	void OnCollisionExit(Collision collision)
	{
		ThisCallFunction("OnCollisionExit", this, collision);
	}
}

[ExecuteInEditMode]
public class LuaOnCollisionExit2D : BaseMessage
{
	void OnCollisionExit2D(Collision2D coll)
	{
		ThisCallFunction("OnCollisionExit2D", this, coll);
	}
}

[ExecuteInEditMode]
public class LuaOnCollisionStay : BaseMessage
{
	void OnCollisionStay(Collision collision)
	{
		ThisCallFunction("OnCollisionStay", this, collision);
	}
}

[ExecuteInEditMode]
public class LuaOnCollisionStay2D : BaseMessage
{
	void OnCollisionStay2D(Collision2D coll)
	{
		ThisCallFunction("OnCollisionStay2D", this, coll);
	}
}

[ExecuteInEditMode]
public class LuaOnConnectedToServer : BaseMessage
{
	void OnConnectedToServer()
	{
		ThisCallFunction("OnConnectedToServer", this);
	}
}

[ExecuteInEditMode]
public class LuaOnControllerColliderHit : BaseMessage
{
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		ThisCallFunction("OnControllerColliderHit", this, hit);
	}
}

[ExecuteInEditMode]
public class LuaOnDestroy : BaseMessage
{
	/// <summary>
	/// If LuaScript.OnDestroy on the same object has already run, that script has unregistered
	/// itself from this component and gets no OnDestroy call. The object name is logged before the
	/// relay.
	/// </summary>
	void OnDestroy()
	{
		DebugView.Log(gameObject.name + " OnDestroy Call");
		
		ThisCallFunction("OnDestroy", this);
	}
}

[ExecuteInEditMode]
public class LuaOnDisable : BaseMessage
{
	void OnDisable()
	{
        ThisCallFunction("OnDisable", this);
	}
}

[ExecuteInEditMode]
public class LuaOnDisconnectedFromServer : BaseMessage
{
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		ThisCallFunction("OnDisconnectedFromServer", this, info);
	}
}

[ExecuteInEditMode]
public class LuaOnDrawGizmos : BaseMessage
{
	/// <summary>
	/// Unity sends this only in the editor, each time the Scene view draws, whether or not the
	/// object is selected; OnDrawGizmosSelected fires only while it is selected.
	/// </summary>
	void OnDrawGizmos()
	{
		ThisCallFunction("OnDrawGizmos", this);
	}
}

[ExecuteInEditMode]
public class LuaOnDrawGizmosSelected : BaseMessage
{
	void OnDrawGizmosSelected()
	{
		ThisCallFunction("OnDrawGizmosSelected", this);
	}
}

[ExecuteInEditMode]
public class LuaOnEnable : BaseMessage
{
	/// <summary>
	/// AddComponent runs the new component's OnEnable at once, before LuaScript.InitScript calls
	/// AddScript, so the first OnEnable of a freshly added LuaOnEnable finds an empty list and
	/// reaches no Lua code.
	/// </summary>
	void OnEnable()
	{
		ThisCallFunction("OnEnable", this);
	}
}

[ExecuteInEditMode]
public class LuaOnFailedToConnect : BaseMessage
{
	void OnFailedToConnect(NetworkConnectionError error)
	{
		ThisCallFunction("OnFailedToConnect", this, error);
	}
}

[ExecuteInEditMode]
public class LuaOnFailedToConnectToMasterServer : BaseMessage
{
	void OnFailedToConnectToMasterServer(NetworkConnectionError info)
	{
		ThisCallFunction("OnFailedToConnectToMasterServer", this, info);
	}
}

[ExecuteInEditMode]
public class LuaOnGUI : BaseMessage
{
	/// <summary>
	/// Unity can call OnGUI several times per frame, once for each GUI event, so the Lua handler
	/// runs once per event rather than once per frame.
	/// </summary>
	void OnGUI()
	{
		ThisCallFunction("OnGUI", this);
	}
}

[ExecuteInEditMode]
public class LuaOnJointBreak : BaseMessage
{
	void OnJointBreak(float fBreakForce)
	{
		// The break force is boxed as a float and passed after the component.
		ThisCallFunction("OnJointBreak", this, fBreakForce);
	}
}

[ExecuteInEditMode]
public class LuaOnLevelWasLoaded : BaseMessage
{
	void OnLevelWasLoaded(int iLevel)
	{
		ThisCallFunction("OnLevelWasLoaded", this, iLevel);
	}
}

[ExecuteInEditMode]
public class LuaOnMasterServerEvent : BaseMessage
{
	void OnMasterServerEvent(MasterServerEvent ev)
	{
		ThisCallFunction("OnMasterServerEvent", this, ev);
	}
}

[ExecuteInEditMode]
public class LuaOnMouseDown : BaseMessage
{
	void OnMouseDown()
	{
		// Unity sends mouse messages only to objects with a collider or GUI element under the
		// pointer; without one, none of these Lua handlers run.
		ThisCallFunction("OnMouseDown", this);
	}
}

[ExecuteInEditMode]
public class LuaOnMouseDrag : BaseMessage
{
	void OnMouseDrag()
	{
		ThisCallFunction("OnMouseDrag", this);
	}
}

[ExecuteInEditMode]
public class LuaOnMouseEnter : BaseMessage
{
	void OnMouseEnter()
	{
		ThisCallFunction("OnMouseEnter", this);
	}
}

[ExecuteInEditMode]
public class LuaOnMouseExit : BaseMessage
{
	void OnMouseExit()
	{
		ThisCallFunction("OnMouseExit", this);
	}
}

[ExecuteInEditMode]
public class LuaOnMouseOver : BaseMessage
{
	void OnMouseOver()
	{
		ThisCallFunction("OnMouseOver", this);
	}
}

[ExecuteInEditMode]
public class LuaOnMouseUp : BaseMessage
{
	void OnMouseUp()
	{
		ThisCallFunction("OnMouseUp", this);
	}
}

[ExecuteInEditMode]
public class LuaOnMouseUpAsButton : BaseMessage
{
	void OnMouseUpAsButton()
	{
		// Fires only when the button is released over the same collider it was pressed on.
		ThisCallFunction("OnMouseUpAsButton", this);
	}
}

[ExecuteInEditMode]
public class LuaOnNetworkInstantiate : BaseMessage
{
	void OnNetworkInstantiate(NetworkMessageInfo info)
	{
		ThisCallFunction("OnNetworkInstantiate", this, info);
	}
}

[ExecuteInEditMode]
public class LuaOnParticleCollision : BaseMessage
{
	void OnParticleCollision(GameObject other)
	{
		ThisCallFunction("OnParticleCollision", this, other);
	}
}

[ExecuteInEditMode]
public class LuaOnPlayerConnected : BaseMessage
{
	void OnPlayerConnected(NetworkPlayer player)
	{
		ThisCallFunction("OnPlayerConnected", this, player);
	}
}

[ExecuteInEditMode]
public class LuaOnPlayerDisconnected : BaseMessage
{
	void OnPlayerDisconnected(NetworkPlayer player)
	{
		ThisCallFunction("OnPlayerDisconnected", this, player);
	}
}

[ExecuteInEditMode]
public class LuaOnPostRender : BaseMessage
{
	void OnPostRender()
	{
		ThisCallFunction("OnPostRender", this);
	}
}

[ExecuteInEditMode]
public class LuaOnSerializeNetworkView : BaseMessage
{
	/// <summary>
	/// Both the stream and the message info go into the arguments, so Lua receives (component,
	/// stream, info).
	/// </summary>
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		ThisCallFunction("OnSerializeNetworkView", this, stream, info);
	}
}

[ExecuteInEditMode]
public class LuaOnServerInitialized : BaseMessage
{
	void OnServerInitialized()
	{
		ThisCallFunction("OnServerInitialized", this);
	}
}

[ExecuteInEditMode]
public class LuaOnTriggerEnter : BaseMessage
{
	void OnTriggerEnter(Collider collider)
	{
		ThisCallFunction("OnTriggerEnter", this, collider);
	}
}

[ExecuteInEditMode]
public class LuaOnTriggerEnter2D : BaseMessage
{
	void OnTriggerEnter2D(Collider2D other)
	{
		ThisCallFunction("OnTriggerEnter2D", this, other);
	}
}

[ExecuteInEditMode]
public class LuaOnTriggerExit : BaseMessage
{
	void OnTriggerExit(Collider collider)
	{
		ThisCallFunction("OnTriggerExit", this, collider);
	}
}

[ExecuteInEditMode]
public class LuaOnTriggerExit2D : BaseMessage
{
	void OnTriggerExit2D(Collider2D other)
	{
		ThisCallFunction("OnTriggerExit2D", this, other);
	}
}

[ExecuteInEditMode]
public class LuaOnTriggerStay : BaseMessage
{
	/// <summary>
	/// This handler declares no parameter, so Lua receives only the component and no collider; the
	/// 2D variant below is the same.
	/// </summary>
	void OnTriggerStay()
	{
		ThisCallFunction("OnTriggerStay", this);
	}
}

[ExecuteInEditMode]
public class LuaOnTriggerStay2D : BaseMessage
{
	void OnTriggerStay2D()
	{
		ThisCallFunction("OnTriggerStay2D", this);
	}
}

[ExecuteInEditMode]
public class LuaOnWillRenderObject : BaseMessage
{
	void OnWillRenderObject()
	{
		ThisCallFunction("OnWillRenderObject", this);
	}
}

[ExecuteInEditMode]
public class LuaReset : BaseMessage
{
	/// <summary>
	/// Reset is an editor message, sent when the component is added or when Reset is chosen in the
	/// Inspector.
	/// </summary>
	void Reset()
	{
		ThisCallFunction("Reset", this);
	}
}

[ExecuteInEditMode]
public class LuaStart : BaseMessage
{
	/// <summary>
	/// Start runs before this component's first Update. By then InitScript has already registered
	/// the LuaScript that added the component, so unlike OnEnable, this call reaches Lua.
	/// </summary>
	void Start()
	{
		ThisCallFunction("Start", this);
	}
}

[ExecuteInEditMode]
public class LuaUpdate : BaseMessage
{
	/// <summary>
	/// Runs once per frame while enabled; in edit mode it runs only when something in the scene
	/// changes.
	/// </summary>
	void Update()
	{
		ThisCallFunction("Update", this);
	}
}

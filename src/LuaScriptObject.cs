/*
 * ScriptableObject asset that stores a single string field, m_Data.
 */
using UnityEngine;

[System.Serializable]
public class LuaScriptObject : ScriptableObject 
{
	public string m_Data;
}

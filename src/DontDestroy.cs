/*
 * Keeps the attached GameObject alive across scene loads, logging its name first.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	void Awake()
	{
		DebugView.Log("创建不删除对象:" + gameObject.name);
		DontDestroyOnLoad(gameObject);
	}
}

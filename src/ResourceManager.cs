/*
 * A static cache that maps resource paths to loaded objects. An object comes from Resources when
 * its pack is unlisted remotely or its shipped version matches. Otherwise it comes from a bundle
 * registered by a downloader or from a pack file in persistent storage. Each bundle's Dependencies
 * record is used to rebind atlases and a font onto its objects.
 */
using UnityEngine;
using System.Collections.Generic;
public class ResourceManager : MonoBehaviour 
{
	/// <summary>
	/// Path to main asset; filled by OnDownloadAssetbundle and by Resources loads.
	/// </summary>
	public static Dictionary<string, Object> m_Name2Object = new Dictionary<string, Object>();

	/// <summary>
	/// Path to the Dependencies component found in that bundle; Resources loads add none.
	/// </summary>
	public static Dictionary<string, Dependencies> m_Name2Dependencies = new Dictionary<string, Dependencies>();

	public static Object OnDownloadAssetbundle(string sName, AssetBundle assetbundle)
	{
		Object o = assetbundle.mainAsset;
		m_Name2Object[sName] = o;
        
		// A bundle without a "Dependencies" GameObject registers only its main asset.
		GameObject go = assetbundle.Load("Dependencies", typeof(GameObject)) as GameObject;
		if(go != null)
		{
			Dependencies dependencies = go.GetComponent<Dependencies>();
			m_Name2Dependencies[sName] = dependencies;
		}

		return o;
	}

	/// <summary>
	/// Runs on every cached GetResource call, not just the first.
	/// </summary>
	public static void BindDependencies(string sName)
	{
		if(!m_Name2Dependencies.ContainsKey(sName))
		{
			return;
		}
		Dependencies dependencies = m_Name2Dependencies[sName];

		float fTime = Time.realtimeSinceStartup;

		int nBindAtlasCount = 0;
		// Each atlas reference takes the material and sprite list of the atlas loaded by name; the
		// log counts only material swaps. Fetching that atlas may bind its own dependencies first.
		for(int i = 0; i < dependencies.m_AtlasesName.Count; i++)
		{
			UIAtlas ui = dependencies.m_Atlases[i];
			string sAtlasName = dependencies.m_AtlasesName[i];
			GameObject goAtlas =  GetResource(sAtlasName) as GameObject;
			UIAtlas loadedAtlas = goAtlas.GetComponent<UIAtlas>();
			if(ui.spriteMaterial != loadedAtlas.spriteMaterial)
			{
				ui.spriteMaterial = loadedAtlas.spriteMaterial;
				nBindAtlasCount++;
			}
			if(ui.spriteList != loadedAtlas.spriteList)
			{
				ui.spriteList = loadedAtlas.spriteList;
			}
		}
		Debug.Log("bind " + sName + " atlas " + nBindAtlasCount + " cost " + (Time.realtimeSinceStartup - fTime));

		fTime = Time.realtimeSinceStartup;

		// Every recorded label gets the same font, looked up through GetResource.
		Font font = GetResource("Fonts/DroidSansFallback") as Font;
		for(int i = 0; i < dependencies.m_Labels.Count; i++)
		{
			UILabel ui = dependencies.m_Labels[i];
			ui.trueTypeFont = font;
		}
		Debug.Log("bind " + sName + " font " + dependencies.m_Labels.Count + " cost " + (Time.realtimeSinceStartup - fTime));
	}

	public static Object GetResource(string sName)
	{
		if(m_Name2Object.ContainsKey(sName))
		{
			BindDependencies(sName);
			return m_Name2Object[sName];
		}
		Object o = null;
		// Reverses ResourceDownloader's naming: "ui/main" becomes "ui_main_pack".
		string sDownloadName = sName.Replace("/", "_") + "_pack";
		MyAssetBundle mb =  MyAssetBundle.GetInstance();
		string sVersion = string.Empty;
		// Resources is used when both versions exist and match, or when the remote file does not
		// list the pack. A listed pack with no local version or a different one falls through to
		// the file check.
		if(mb.m_VersionInfo.ContainsKey(sDownloadName) && mb.m_LocalVersion.ContainsKey(sDownloadName))
		{
			sVersion = mb.m_VersionInfo[sDownloadName];
			if(sVersion == mb.m_LocalVersion[sDownloadName])
			{
				o = Resources.Load(sName);
			}
		}
		else if(!mb.m_VersionInfo.ContainsKey(sDownloadName))
		{	
			o = Resources.Load(sName);
		}
		if(o != null)
		{
			m_Name2Object[sName] = o;
			return o;
		}
		if(!mb.m_VersionInfo.ContainsKey(sDownloadName))
		{
			return null;
		}
		// The file is named pack_version, for example "ui_main_pack_7". If it is absent, null is
		// returned.
		string sFile = Application.persistentDataPath + "/" + sDownloadName + "_"+ mb.m_VersionInfo[sDownloadName];
		if(System.IO.File.Exists(sFile))
		{
			AssetBundle temp = AssetBundle.CreateFromFile(sFile);
			o = OnDownloadAssetbundle(sName, temp);
			// Unload(false) frees the bundle but keeps its loaded assets, which stay cached.
			temp.Unload(false);
			BindDependencies(sName);
		}
		return o;
	}

	public static Object Instantiate(string sResource, string sName)
	{
		Object o = GetResource(sResource);
		Object o2 = Object.Instantiate(o);
		o2.name = sName;
		return o2;
	}

	public static void ResetPrefabPos(string sResource, GameObject go)
	{
		Object o = GetResource(sResource);
		GameObject prefab = o as GameObject;
		if(prefab != null)
		{
			go.transform.localPosition = prefab.transform.localPosition;
			go.transform.localEulerAngles = prefab.transform.localEulerAngles;
			go.transform.localScale = prefab.transform.localScale;
		}
	}

	/// <summary>
	/// Reparents the child and resets its local position, rotation and scale to identity. The child
	/// also takes the parent's layer.
	/// </summary>
	public static void AddChild(GameObject parent, GameObject child)
	{
		Transform trans = child.transform;
		trans.parent = parent.transform;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
		child.layer = parent.layer;
	}

	public static GameObject CreatePrefabClone(string sResource, string sObjectName, GameObject parent)
	{
		GameObject t = Instantiate(sResource, sObjectName) as GameObject;
		if(parent != null)
		{
			AddChild(parent, t);
		}
		// The transform is reset after AddChild, because AddChild zeroes it and the prefab's own
		// local values should apply.
		ResetPrefabPos(sResource, t);
		return t;
	}

	public static GameObject CreateClone(GameObject goClone, string sObjectName, GameObject parent)
	{
		GameObject o2 = Object.Instantiate(goClone) as GameObject;
		o2.name = sObjectName;
		if(parent != null)
		{
			AddChild(parent, o2);
		}
		return o2;
	}

}

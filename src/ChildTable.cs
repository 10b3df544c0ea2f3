/*
 * Walks a transform's whole hierarchy depth-first. It collects three parallel lists of equal
 * length: each descendant's dotted path, its own name and its Transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class CData
{
    public List<string> 	fullNameList = new List<string>();
    public List<string> 	nameList = new List<string>();
    public List<Transform> 	tsList = new List<Transform>();
}

public class ChildTable : MonoBehaviour
{
    public ChildTable()
    {
    }

    /// <summary>
    /// Pre-order recursion: each child is added before its own children, and the prefix grows one
    /// level per call. For root→A→B, fullNameList becomes ["A","A.B"] and nameList becomes
    /// ["A","B"]. The root itself is never added.
    /// </summary>
    void SetData(CData data, string name, Transform transform)
    {
        string strName = null;
        foreach (Transform t in transform)
        {
            if (name == string.Empty)
            {
                data.fullNameList.Add(t.name);
            }
            else
            {
                data.fullNameList.Add(string.Format("{0}.{1}", name, t.name));
            }

            data.nameList.Add(t.name);
            data.tsList.Add(t);

            if (name == string.Empty)
            {
                strName = t.name;
            }
            else
            {
                strName = string.Format("{0}.{1}", name, t.name);
            }

            SetData(data, strName, t);
        }
    }

    public CData GetChildTsData()
    {
        CData data = new CData();
        SetData(data, string.Empty, transform);

        return data;
    }
}

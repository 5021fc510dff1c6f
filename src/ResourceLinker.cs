/*
 * Asset holding a list of Unity objects that callers look up by object name, either through a
 * freshly built dictionary or by a linear scan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceLinker : ScriptableObject
{
    public List<UnityEngine.Object> LinkList = new List<UnityEngine.Object>();

    public Dictionary<string, UnityEngine.Object> LinkTable()
    {
        Dictionary<string, UnityEngine.Object> linkTable = new Dictionary<string, UnityEngine.Object>();
        foreach (UnityEngine.Object anObject in LinkList)
        {
            // When names repeat, the first object in the list wins.
            if (linkTable.ContainsKey(anObject.name))
            {
                continue;
            }

            linkTable.Add(anObject.name, anObject);
        }

        return linkTable;
    }


    /// <summary>
    /// Returns the first match in list order, or null when no name matches.
    /// </summary>
    public UnityEngine.Object GetObjectByName(string objectName)
    {
        foreach (UnityEngine.Object anObject in LinkList)
        {
            if (anObject.name == objectName)
            {
                return anObject; 
            }
        }

        return null;
    }
}

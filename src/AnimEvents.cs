/*
 * Gathers the direct children whose names start with "Skin" in child order, and lets ChangeSkin
 * show exactly one of them by index while hiding the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimEvents : MonoBehaviour
{
    void Awake()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (child.name.StartsWith("Skin"))
            {
                skinList.Add(child.gameObject);
            }
        }
    }

    private List<GameObject> skinList = new List<GameObject>();
    void ChangeSkin(int index)
    {
        if (skinList.Count <= 0)
        {
            Debug.LogError("skin count is zero");
            return;
        }
        // Valid indexes run from 0 to Count-1, so with three skins index 3 logs an error and
        // leaves every skin as it was.
        if (index < 0 || index > skinList.Count - 1)
        {
            Debug.LogError("change index error");
            return;
        }
        for (int i = 0; i < skinList.Count; ++i)
        {
            skinList[i].SetActive(i == index);
        }
    }
}

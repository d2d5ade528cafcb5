/*
 * Loads the inspector-filled ThingItem array into DicData, keyed by sdkId, and exposes the
 * component through the static self. A duplicate sdkId makes Dictionary.Add throw, which stops the
 * loop. Calling Initdata again also throws, because the dictionary is never cleared.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ThingItem
{
    public int sdkId;
    public int ItemId;
    public float Price;
    public int level;
    public string name;
}
public class ReadData : MonoBehaviour
{

    public static ReadData self;
    public ThingItem[] thingItem;

    public void Awake()
    {
        self = this;
        Initdata();
    }

    public Dictionary<int, ThingItem> DicData = new Dictionary<int, ThingItem>();

    public void Initdata()
    {
        for (int i = 0; i < thingItem.Length; i++)
        {
            int sdkId = thingItem[i].sdkId;
            DicData.Add(sdkId, thingItem[i]);
        }
    }
}

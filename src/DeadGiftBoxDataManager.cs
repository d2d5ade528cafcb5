/*
 * Holds gift box settings as statics that DeadGiftBoxUI reads for its tap limit; GetArgs stores an
 * underscore-separated string and parses it into probability, tap threshold and show count.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class DeadGiftBoxDataManager : MonoBehaviour {

    public static DeadGiftBoxDataManager self;

    public GameObject deadGiftBoxUI;

    public static int probability;

    public static float clickTimes;

    public static int showTimes;

    private string deadGiftBoxArgs ;

    public static DeadGiftBoxDataManager Instances
    {
        get
        {
            if (self == null)
            {
                self = FindObjectOfType(typeof(DeadGiftBoxDataManager)) as DeadGiftBoxDataManager;
            }
            return self;
        }
    }

    void Awake()
    {
        self = this;
    }

    public void GetArgs(string args)
    {
        deadGiftBoxArgs = args;
        AnalysisArgs(deadGiftBoxArgs);
    }
    void AnalysisArgs(string args)
    {
        string[] arr = args.Split('_');
        probability = int.Parse( arr[0]);
        // For example "30_20_3" gives probability 30, clickTimes 20 and showTimes 3; the invariant
        // culture keeps a value like "2.5" valid under comma-decimal locales.
        clickTimes = float.Parse( arr[1], System.Globalization.CultureInfo.InvariantCulture);
        showTimes = int.Parse(arr[2]);
    }




}

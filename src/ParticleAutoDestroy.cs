/*
 * Waits until a particle system and its children are no longer alive, then hides or pool-recycles
 * TargetObj, or its own object if TargetObj is unset. A coroutine polls this every frame. Start
 * launches it, and OnEnable relaunches it after the first Start, because deactivating the object
 * stops its running coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleAutoDestroy : MonoBehaviour
{
    public GameObject TargetObj;

    public bool isOnlyHide;

    ParticleSystem ThisParticleSystem;
    static WaitForSeconds checkCdWFS = new WaitForSeconds(0.25f);
    bool isStarted;

    void Awake()
    {
        ThisParticleSystem = GetComponent<ParticleSystem>();
    }
    void OnEnable()
    {
        if (isStarted)
        {
            StartCoroutine(CheckIfAlive());
        }
    }
    void Start()
    {
        isStarted = true;

        StartCoroutine(CheckIfAlive());
    }
    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            //一开始的 IsAlive 为否
            yield return null;
            if (!ThisParticleSystem.IsAlive(true))
            {
                if (isOnlyHide)
                {
                    if (TargetObj == null)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        TargetObj.SetActive(false);
                    }
                }
                else if (TargetObj == null)
                {
                    Pool.SetRecycleOrDestroy(gameObject);
                }
                else
                {
                    Pool.SetRecycleOrDestroy(TargetObj);
                }
                // Each run hides or recycles once; the next enable starts a fresh check.
                break;
            }
        }
    }
}

/*
 * Serializable buff data: the affected stat, a base amount and a per-level increment.
 */
using System;
using UnityEngine;

[Serializable]
public class Buff
{
    public enum Type
    {
        MaxHp,
        Attack,
        Critical,
        Defense
    }
    public Buff.Type type;
    public float numBase;
    public float numAddWithLevel;
}

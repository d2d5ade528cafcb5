/*
 * Activity UI positions numbered from 1: slectRole, wingUp, selectCapter.
 */
using DG.Tweening;
using UnityEngine;

public enum ActivityUiPos
{
    slectRole = 1,
    wingUp,
    selectCapter
}

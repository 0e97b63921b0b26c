/*
 * Serializable day, month and year, entered as separate ints in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public struct InspectorDateTime
{
    public int day;
    public int month;
    public int year;
}

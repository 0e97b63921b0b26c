// Stand-in for the Unity engine's inspector attributes (the inspector is the host's scene builder).
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

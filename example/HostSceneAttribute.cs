using System;

/// <summary>
/// Marks a scene builder (public static void Build()) with the scene name the host starts it by.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class HostSceneAttribute : Attribute
{
    public HostSceneAttribute(string name)
    {
        Name = name;
    }

    public string Name { get; }
}

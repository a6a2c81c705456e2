/*
 * Class attribute that carries a prefab name and a Persistent flag; the one-argument constructor
 * sets Persistent to false, and subclasses inherit it.
 */
using System;

[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class PrefabAttribute : Attribute
{
    public readonly string Name;
    public readonly bool Persistent;
    public PrefabAttribute(string name, bool persistent)
    {
        this.Name = name;
        this.Persistent = persistent;
    }

    public PrefabAttribute(string name)
    {
        this.Name = name;
        this.Persistent = false;
    }
}

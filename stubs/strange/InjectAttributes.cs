// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
// The attributes sit in the global namespace: some files use [Inject] with no strange using at all.
using System;

/// <summary>Marks a property to set on injection; the name, if any, picks a named binding.</summary>
[AttributeUsage(AttributeTargets.Property, Inherited = true)]
public class InjectAttribute : Attribute {
    public InjectAttribute() { }
    public InjectAttribute(object name) { this.name = name; }
    public object name { get; private set; }
}

/// <summary>Marks a method to call once the properties have been injected.</summary>
[AttributeUsage(AttributeTargets.Method, Inherited = true)]
public class PostConstructAttribute : Attribute { }

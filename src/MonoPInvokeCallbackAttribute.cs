using System;

/// <summary>
/// Attribute that is used when marshaling a function to Native code.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// The type is accepted but never stored; the attribute only marks methods.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}

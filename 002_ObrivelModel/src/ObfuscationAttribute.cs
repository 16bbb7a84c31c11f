/*
 * Declares an attribute that can be placed, more than once per target, on an assembly and on most
 * kinds of type and member, and that derived classes do not inherit. It holds four settings in
 * private fields behind plain get and set properties and has no other logic.
 */
using System;


[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
public sealed class ObfuscationAttribute : Attribute
{
    public bool ApplyToMembers
    {
        get
        {
            return m_applyToMembers;
        }
        set
        {
            m_applyToMembers = value;
        }
    }

    public bool Exclude
    {
        get
        {
            return m_exclude;
        }
        set
        {
            m_exclude = value;
        }
    }

    public string Feature
    {
        get
        {
            return m_feature;
        }
        set
        {
            m_feature = value;
        }
    }

    public bool StripAfterObfuscation
    {
        get
        {
            return m_strip;
        }
        set
        {
            m_strip = value;
        }
    }

    /// <summary>
    /// Sets all three flags to true and the feature name to "all", so an attribute written with no
    /// named arguments carries these values.
    /// </summary>
    public ObfuscationAttribute()
    {
        m_applyToMembers = true;
        m_exclude = true;
        m_feature = "all";
        m_strip = true;
    }

    private bool m_applyToMembers;
    private bool m_exclude;
    private string m_feature;
    private bool m_strip;
}

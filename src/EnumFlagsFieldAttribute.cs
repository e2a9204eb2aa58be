/*
 * Empty PropertyAttribute subclass that marks a serialized field and carries no data.
 */
using UnityEngine;

public class EnumFlagsFieldAttribute : PropertyAttribute
{
    public EnumFlagsFieldAttribute()
    {
    }
}

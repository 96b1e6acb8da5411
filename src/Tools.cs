using System;
using System.Collections.Generic;

public static class Tools {
    /// <summary>
    /// Every value of the enum, in declaration order.
    /// </summary>
    public static IEnumerable<T> EnumValues<T>() where T : struct, Enum {
        return (T[])Enum.GetValues(typeof(T));
    }

    /// <summary>
    /// The value after this one in declaration order, or before it when backwards; wraps at the ends.
    /// </summary>
    public static T NextEnumValue<T>(T value, bool backwards) where T : struct, Enum {
        T[] all = (T[])Enum.GetValues(typeof(T));
        int i = Array.IndexOf(all, value) + (backwards ? all.Length - 1 : 1);
        return all[i % all.Length];
    }

    /// <summary>
    /// The enum value's name, as used in language keys.
    /// </summary>
    public static string ToString<T>(T value) where T : struct, Enum {
        return value.ToString();
    }
}

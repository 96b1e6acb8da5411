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
    /// The enum value's name, as used in language keys.
    /// </summary>
    public static string ToString<T>(T value) where T : struct, Enum {
        return value.ToString();
    }
}

using System;

#if !EMIT_I2_SimpleJSON_Namespace
using I2.Loc.SimpleJSON;
#endif

namespace I2.Loc.SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}

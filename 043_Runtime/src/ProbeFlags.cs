using System;

/// <summary>
/// Who called into the string decoder first: reflection, nobody, another assembly or this one.
/// </summary>
[Flags]
internal enum ProbeFlags
{
    ReflectionCaller = 1,
    NoCaller = 2,
    ForeignCaller = 4,
    OwnCaller = 8,
}

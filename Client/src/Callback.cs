/// <summary>
/// Callback signatures: one with no argument, one taking a T.
/// </summary>
public delegate void Callback();

public delegate void Callback<T>(T arg);

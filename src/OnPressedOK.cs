/// <summary>
/// A handler taking no arguments and returning nothing.
/// </summary>
public delegate void OnPressedOK();

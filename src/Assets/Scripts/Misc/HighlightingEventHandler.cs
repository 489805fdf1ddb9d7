/// <summary>
/// Delegate taking a state flag and a zWrite flag, returning nothing.
/// </summary>
public delegate void HighlightingEventHandler(bool state, bool zWrite);

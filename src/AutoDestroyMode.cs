/// <summary>
/// Three destroy modes: None (value 0), RecycleOrDestroy and Hide.
/// </summary>
public enum AutoDestroyMode { None, RecycleOrDestroy,Hide}

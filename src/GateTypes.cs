public enum GateDirectionType { IN, OUT }

// No value of it is read anywhere.
public enum GateColorType { }

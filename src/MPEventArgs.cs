/// <summary>
/// Pairs an MPETypes event type with its object array of arguments.
/// </summary>
public class MPEventArgs
{
    public MPETypes Type;
    public object[] args;
}

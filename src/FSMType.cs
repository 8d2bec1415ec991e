/// <summary>
/// Represents an FSM State 
/// </summary>
/// 
public class FSMType
{
    private string value;

    /// <summary>
    /// The string is returned unchanged by ToString and the FSM uses it to build the base state
    /// name.
    /// </summary>
    public FSMType(string p_value)
    {
        value = p_value;   
    }

    public override string ToString()
    {
        return value;
    }
}

// Stand-in for System.Windows.Automation (Windows UI Automation, which reads the controls of other
// programs' windows; Mono has none and it is not rebuilt): only the members WebTools calls. An element
// found from a window handle has no descendants here, so FindFirst finds nothing and returns null.
namespace System.Windows.Automation;

public enum TreeScope
{
    Element = 1,
    Children = 2,
    Descendants = 4,
    Subtree = 7,
    Parent = 8,
    Ancestors = 16
}

public class AutomationProperty
{
    public string ProgrammaticName { get; }

    internal AutomationProperty(string p_programmaticName)
    {
        ProgrammaticName = p_programmaticName;
    }
}

public class ControlType
{
    public static readonly ControlType Edit = new ControlType("ControlType.Edit");

    public string ProgrammaticName { get; }

    private ControlType(string p_programmaticName)
    {
        ProgrammaticName = p_programmaticName;
    }
}

public static class ValuePatternIdentifiers
{
    public static readonly AutomationProperty ValueProperty = new AutomationProperty("ValuePatternIdentifiers.ValueProperty");
}

public abstract class Condition
{
}

public class PropertyCondition : Condition
{
    public AutomationProperty Property { get; }
    public object Value { get; }

    public PropertyCondition(AutomationProperty p_property, object p_value)
    {
        Property = p_property;
        Value = p_value;
    }
}

public sealed class AutomationElement
{
    public static readonly AutomationProperty ControlTypeProperty = new AutomationProperty("AutomationElementIdentifiers.ControlTypeProperty");
    public static readonly AutomationProperty NameProperty = new AutomationProperty("AutomationElementIdentifiers.NameProperty");

    private readonly IntPtr _handle;

    private AutomationElement(IntPtr p_handle)
    {
        _handle = p_handle;
    }

    public static AutomationElement FromHandle(IntPtr hwnd)
    {
        return new AutomationElement(hwnd);
    }

    /// <summary>
    /// No element of the window is reachable here (no descendants): finds nothing
    /// </summary>
    public AutomationElement FindFirst(TreeScope scope, Condition condition)
    {
        return null;
    }

    /// <summary>
    /// No automation provider answers here: no property has a value
    /// </summary>
    public object GetCurrentPropertyValue(AutomationProperty property)
    {
        return null;
    }
}

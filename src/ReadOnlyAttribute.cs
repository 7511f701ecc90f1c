using UnityEngine;

/// <summary>
/// Marks a field that is shown in the inspector but not edited there.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}

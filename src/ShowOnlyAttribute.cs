using UnityEngine;

/// <summary>
/// Marks a field the inspector shows read-only.
/// </summary>
public class ShowOnlyAttribute : PropertyAttribute {
}

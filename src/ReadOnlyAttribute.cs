/*
 * A marker attribute with no members, for tagging serialized fields.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute { }

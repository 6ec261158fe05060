/*
 * An empty PropertyAttribute that marks fields for a property drawer.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute {

}

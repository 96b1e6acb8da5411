/*
 * Attribute that carries a label string for a field.
 */
using UnityEngine;

public class Readout : PropertyAttribute {
	public string _label;
	public Readout(string label = "") {
		_label = label;
	}
}

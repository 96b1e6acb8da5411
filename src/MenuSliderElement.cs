using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A labelled slider; the setting's value moves the slider.
/// </summary>
public class MenuSliderElement : MenuGuiElement {
	[SerializeField] Slider _slider;
	[SerializeField] LangText _label;

	public override GameObject defaultSelection { get { return _slider.gameObject; } }

	public Slider.SliderEvent onValueChanged { get { return _slider.onValueChanged; } }

	/// <summary>Sets the range and the value before anyone listens.</summary>
	public void SetRange(float min, float max, float value) {
		_slider.minValue = min;
		_slider.maxValue = max;
		_slider.value = value;
	}

	public override void SetLabel(string obj, string key, string[] fields = null) {
		if (_label != null) { _label.Set(obj, key, fields); }
	}

	public override void SetLabel(string key, string[] fields) {
		if (_label != null) { _label.Set(_label.obj, key, fields); }
	}

	protected override void Callback(float val) {
		_slider.value = val;
	}
}

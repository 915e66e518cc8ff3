using UnityEngine;

/// <summary>
/// The colour screen's picker. Its three handles give hue, saturation and brightness; while one
/// of them is dragged, the colour is sent as OnPlayerColor to ColorReceiver.
/// </summary>
public class ColorPicker : MonoBehaviour
{
	public Draggable HuePicker;
	public Draggable SaturationPicker;
	public Draggable BrightnessPicker;
	public GameObject ColorReceiver;

	// The colour that the handles show; setting it moves them.
	public HSBColor Color
	{
		get { return new HSBColor(HuePicker.Value, SaturationPicker.Value, BrightnessPicker.Value, 1f); }
		set
		{
			HuePicker.Value = value.h;
			SaturationPicker.Value = value.s;
			BrightnessPicker.Value = value.b;
		}
	}

	public virtual void Update()
	{
		if (HuePicker.State == Draggable.States.CLICK || SaturationPicker.State == Draggable.States.CLICK || BrightnessPicker.State == Draggable.States.CLICK)
			ColorReceiver.SendMessage("OnPlayerColor", Color);
	}
}

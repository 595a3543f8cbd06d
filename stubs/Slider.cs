// A stand-in for Unity's UI slider: it only holds its value.
namespace UnityEngine.UI;

public class Slider : Component {
	/// <summary>
	/// Unclamped here; Unity clamps it to minValue..maxValue.
	/// </summary>
	public float value;
}

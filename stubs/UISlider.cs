// A small replacement for the GUI kit's slider: a value, and handlers told when it is moved.
using UnityEngine;

public interface IUIObject { }

public class UISlider : MonoBehaviour, IUIObject
{
	float value;
	System.Action<IUIObject> changed;
	/// <summary>Setting it stores it and tells each added handler, as a moved slider does.</summary>
	public float Value { get => value; set { this.value = value; changed?.Invoke(this); } }
	public void AddValueChangedDelegate(System.Action<IUIObject> del) => changed += del;
}

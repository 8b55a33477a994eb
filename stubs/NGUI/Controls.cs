// Plain stand-in for the NGUI widget kit: the buttons, checkboxes and sliders the game's code uses.
using UnityEngine;

// A button whose sprites follow its state; the game only holds and passes it.
public class UIImageButton : MonoBehaviour
{
}

// On a click, sends functionName to target (to its own object when target is null).
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// What a click on the button does; a hidden or disabled button ignores it.
	public void Click()
	{
		if (!enabled || !gameObject.active || string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject receiver = (target != null) ? target : gameObject;
		receiver.SendMessage(functionName);
	}
}

// Takes startsChecked as its state at Start; a change of isChecked sends functionName(isChecked)
// to eventReceiver when both are set.
public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName;

	bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value)
			{
				return;
			}
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked);
			}
		}
	}

	void Start()
	{
		isChecked = startsChecked;
	}
}

// A bar filled from 0 to 1.
public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = (value < 0f) ? 0f : ((value > 1f) ? 1f : value); }
	}
}

// Plain stand-in for the NGUI widget kit: the layout pieces the game's code uses (roots, anchors, panels).
using UnityEngine;

// Root of a UI: the screen height the UI is laid out for.
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

// Which side of the screen a widget is pinned to.
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Side side = Side.Center;
}

// Keeps one child of its object centred: the first active child until CenterOn picks another.
public class UICenterOnChild : MonoBehaviour
{
	GameObject mCentered;

	public GameObject centeredObject
	{
		get
		{
			if (mCentered == null || mCentered.transform.parent != transform)
			{
				mCentered = null;
				for (int i = 0; i < transform.childCount; i++)
				{
					Transform child = transform.GetChild(i);
					if (child.gameObject.active)
					{
						mCentered = child.gameObject;
						break;
					}
				}
			}
			return mCentered;
		}
	}

	// What a drag ending on the given child does.
	public void CenterOn(Transform child)
	{
		if (child != null && child.parent == transform)
		{
			mCentered = child.gameObject;
		}
	}
}

// A scrolling panel; ResetPosition scrolls it back to where it started.
public class UIDraggablePanel : MonoBehaviour
{
	bool mStarted;
	Vector3 mStartPosition;

	void Start()
	{
		if (!mStarted)
		{
			mStartPosition = transform.localPosition;
			mStarted = true;
		}
	}

	public void ResetPosition()
	{
		if (mStarted)
		{
			transform.localPosition = mStartPosition;
		}
	}
}

using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

// Class for mobile touch input

public class TouchInput : MonoBehaviour , IBeginDragHandler , IDragHandler , IEndDragHandler {

	[SerializeField] private string _horizontalAxis; 							// Horizontal axis
	[SerializeField] private string _verticalAxis; 								// Vertical axis
	/// <summary>
	/// This is static and shared by all instances. Components that use the same axis names
	/// overwrite each other's values.
	/// </summary>
	public static Dictionary<string, float> _inputs = new Dictionary<string, float>(); 		// Axis information

    /// <summary>
    /// Initialization of axis information for horizontal and vertical 
    /// </summary>
	void Start () 
	{
		_inputs [_horizontalAxis] = 0f;
		_inputs [_verticalAxis] = 0f;
	}

	public void OnBeginDrag(PointerEventData _data)
	{
		_inputs [_horizontalAxis] = 0f;
		_inputs [_verticalAxis] = 0f;
	}

	public void OnDrag(PointerEventData _data)
	{
		// The delta is the pixel movement since the last drag event, not an axis value from -1 to
		// 1. It holds until the next drag or the end of the drag.
		_inputs [_horizontalAxis] = _data.delta.x;
		_inputs [_verticalAxis] = _data.delta.y;
	}

	public void OnEndDrag(PointerEventData _data)
	{
		_inputs [_horizontalAxis] = 0f;
		_inputs [_verticalAxis] = 0f;
	}

	/// <summary>
	/// Helper method for getting the current axis input
	/// </summary>
	/// <returns>The input axis.</returns>
	/// <param name="_axisName">Axis name.</param>
	public static float getInputAxis(string _axisName)
	{
		// This throws KeyNotFoundException for an axis name that no instance has registered in
		// Start.
		return _inputs [_axisName];
	}
}

/*
 * Plain data holder for an object's name, screen and viewport positions, and anchor side.
 */
using UnityEngine;

public class TALTADORElement
{
	public string ObjectName;
	public Vector3 ScreenPosition = new Vector3();
	public Vector3 NormalizedScreenPosition;
	public ENKUIAnchor Anchor = ENKUIAnchor.Left;
	
	public enum ENKUIAnchor
	{
		Right,
		Left,
		Top,
		Bottom
	}
}

/*
 * Runs in edit mode as well and, each frame, copies the object's name, anchor, and its screen and
 * viewport positions from Camera.main into mElement.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ENKUIElement : MonoBehaviour {

	public TALTADORElement.ENKUIAnchor Anchor;
	public TALTADORElement mElement = new TALTADORElement();
	
	void Start () 
	{
		mElement.ObjectName = gameObject.name;
		mElement.ScreenPosition = Camera.main.WorldToScreenPoint(transform.position);
	}
	
	void Update () 
	{
		mElement.ObjectName = gameObject.name;
		mElement.ScreenPosition = Camera.main.WorldToScreenPoint(transform.position);
		mElement.Anchor = Anchor;
		mElement.NormalizedScreenPosition = Camera.main.WorldToViewportPoint(transform.position);
	}
}

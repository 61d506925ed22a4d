/*
 * For OUT gates, copies the gate's local rotation onto its first child at start.
 */
using UnityEngine;
public class Gate : MonoBehaviour {
	public GateDirectionType directionType;
	public GateColorType colorType;
	void Start () {
		if(directionType == GateDirectionType.OUT)
		{
			transform.GetChild(0).localEulerAngles = transform.localEulerAngles;
		}
	}
}

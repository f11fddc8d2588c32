/*
 * Places a copy of wheelModel at each attachment point, rotated by that point's
 * WheelAttachmentPoint Euler angles and parented to it. Existing wheels are not removed, so each
 * call adds another set.
 */
using UnityEngine;

public class Wheels : MonoBehaviour {

	public   Transform[] attachmentPoints;
	public GameObject wheelModel;

	private void OnBtnPart(bool selected) {

		foreach (Transform attachmentPoint in attachmentPoints) {
			Vector3 rotation = attachmentPoint.GetComponent<WheelAttachmentPoint> ().rotation;
			Quaternion quat = Quaternion.Euler (rotation);
			GameObject wheel = Instantiate (wheelModel, attachmentPoint.position, quat);
			wheel.transform.SetParent (attachmentPoint);
		}

	}
}

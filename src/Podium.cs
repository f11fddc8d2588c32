using UnityEngine;

/// <summary>
/// Turns the podium on its own, or lets the player drag it round when manualRotation is on.
/// </summary>
public class Podium : MonoBehaviour
{
    public Vector3 direction = Vector3.right;
    public bool manualRotation;
    public float speed;

     Transform myTrans;

     float baseAngle;

    void Start()
	{
		myTrans = transform;
	}

	void Update()
	{
		if(!manualRotation)
		{
			AutoRotation();
		}
	}

	private void AutoRotation()
	{
        // Turns by speed degrees per second about direction, in local space.
        myTrans.Rotate(direction, Time.deltaTime * speed);
    }

	void OnMouseDown()
	{
		if(manualRotation)
		{
		    Vector3 v3 = Camera.main.WorldToScreenPoint(myTrans.position);
		    v3 = Input.mousePosition - v3;
		    // Stores the offset between the pointer angle and the podium's current facing about the
		    // down axis, so the drag starts without a jump.
		    baseAngle = Mathf.Atan2(v3.y, v3.x) * Mathf.Rad2Deg;
		    baseAngle -= Mathf.Atan2(myTrans.right.z, myTrans.right.x) * Mathf.Rad2Deg;
		}
	}

	void OnMouseDrag()
	{
		if(manualRotation)
		{
		    Vector3 v3 = Camera.main.WorldToScreenPoint(myTrans.position);
		    v3 = Input.mousePosition - v3;
		    float angle = Mathf.Atan2(v3.y, v3.x) * Mathf.Rad2Deg - baseAngle;
		    // Sets the absolute rotation about the down axis from the pointer angle around the
		    // podium's screen position.
		    myTrans.rotation = Quaternion.AngleAxis(angle, Vector3.down);
		}
	}

}

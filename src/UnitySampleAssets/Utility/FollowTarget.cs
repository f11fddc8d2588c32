/*
 * Keeps this object level with the target along z, plus offset.z, leaving x and y unchanged.
 */
using UnityEngine;

namespace UnitySampleAssets.Utility
{
	public class FollowTarget : MonoBehaviour {

		public Transform target;

		private Transform myTransform;

		public Vector3 offset = new Vector3(0f,7.5f,0f);

		// Use this for initialization
		void Start () {
			myTransform = transform;		
		}

        void LateUpdate ()
        {
            // Running in LateUpdate reads the target after its own Update has moved it this frame.
            Vector3 tempPos = myTransform.position;
            tempPos.z = target.position.z + offset.z;
			myTransform.position = tempPos;
		}
	}
}

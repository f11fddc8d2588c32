/*
 * Shows a text that rises from its parent's centre and fades out, then destroys itself after
 * lifeTime seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FloatingMessages : MonoBehaviour
{

	public float speed = 100;
    public float lifeTime = 2f;
    private RectTransform myRectTransform;
    private Text myText;
    private Color myColor;
	float alpha = 1f;

	IEnumerator Start ()
    {
		myRectTransform =GetComponent<RectTransform> ();
        myRectTransform.localPosition = Vector3.zero;
        myText = GetComponent<Text>();
        myColor = myText.color;

		// Start runs as a coroutine, so the object lives lifeTime seconds while Update keeps
		// moving it.
		yield return new WaitForSeconds (lifeTime);
		Destroy (this.gameObject);
	}

	void Update () {
        Vector3 v3 = myRectTransform.localPosition;       
		v3.y += Time.deltaTime * speed;
        myRectTransform.localPosition = v3;
		//color fades out as the text goes from bottom to top
		alpha = alpha - Time.deltaTime;
        myColor.a = alpha;
		myText.color = myColor;
	}
}

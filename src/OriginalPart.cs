/*
 * Shows or hides the models of one tuning option when OnBtnPart arrives by SendMessage. Plain
 * parts come from the originalPart list, while wheels are fetched from WheelsStore by the stored
 * indices and recorded into originalPart. Each shown part and its direct children get the car
 * color if colorable. Then the part is moved to the attachment point at the same index.
 */
using UnityEngine;

public class OriginalPart : MonoBehaviour {
	public bool isWheel = false;
	public int[] partNumInStore;
	public Transform[] originalPart;
	public ColorSetting colorSetting;
	public bool colorable = false;
	public bool dontScaledToAttachPoint = false;
	public Transform[] attachmentPoint;
	
	private void OnBtnPart(bool selected){
		if(!isWheel){
			if(originalPart.Length > 0){
				for(int i=0; i<originalPart.Length; i++){
					Transform prt = originalPart[i];
					if(prt){
						EnablePart(prt, selected, i);
					}
				}
			}
		}else{
			// Wheels are refilled on each call, so partNumInStore may hold at most four indices.
			originalPart = new Transform[4];
			if(partNumInStore.Length > 0){

				for(int i=0; i<partNumInStore.Length; i++){
					Transform prt = WheelsStore.Instance.wheels[partNumInStore[i]];
					if(prt){
						EnablePart(prt, selected, i);
					}
				}
			}
		}
	}
	
	private void EnablePart(Transform _part, bool _selected, int num){
		_part.gameObject.SetActive(_selected);

		if(_selected){
			PaintDetail(_part);
			originalPart[num] = _part;
			Attachment(num);
		}

		if(_part.childCount > 0){
			foreach (Transform originalPartChild in _part){
				originalPartChild.gameObject.SetActive(_selected);

				if(_selected){
					PaintDetail(originalPartChild);
				}
			}
		}
	}
	
	private void PaintDetail(Transform prt){
		if(colorable  &&  prt.GetComponent<Renderer>()){
			// Only untextured materials are tinted, so textured parts keep their look.
			if(prt.GetComponent<Renderer>().material.mainTexture == null){
				prt.GetComponent<Renderer>().material.SetColor("_Color",colorSetting.carColor);
			}
		}
	}
	
	private void PaintDetails(){
		foreach(Transform prt in originalPart){
			if(prt){
				if(prt.gameObject.activeSelf){
					PaintDetail(prt);
				}
			}
		}
	}
	
	private void Attachment(int i){
		if(attachmentPoint.Length > 0 && attachmentPoint[i] != null){
			originalPart[i].position = attachmentPoint[i].position;
			originalPart[i].rotation = attachmentPoint[i].rotation;
			if(!dontScaledToAttachPoint){
				originalPart[i].localScale = attachmentPoint[i].localScale;
			}
			
			GameController2 gcr2 = null;
			
			// A missing MAIN object makes GetComponent throw, which the catch turns into no
			// parenting.
			try{
				gcr2 = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController2>();
			}catch{
			}
			
			if(gcr2 != null){
				originalPart[i].SetParent(attachmentPoint[i]);
			}
		}
	}
}

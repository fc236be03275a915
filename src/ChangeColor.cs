/*
 * Toggles TargetImage between white and the black field's colour on each ChangeSprite call.
 */
using UnityEngine;
using UnityEngine.UI;
    public class ChangeColor : MonoBehaviour
    {
        
	public Color black;
	public Image TargetImage;
	public bool Changecolor = true;
	
	void Start(){
		if (Changecolor == true && TargetImage){
			TargetImage.color = Color.white;
			}
	}
		
		
    public void ChangeSprite(){
	// Flipped before the colour is applied, so a first call from true sets black.
	Changecolor = !Changecolor;
	if (Changecolor == true) {
		TargetImage.color = Color.white;
	}
	else if (Changecolor == false) {
		TargetImage.color = black;
		}
}
}

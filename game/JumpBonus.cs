/*
 * Pops up a bonus badge whenever the boarder's grab multiplier rises above 1 during a scoring
 * jump. The badge starts at five times its size and eases back, with a pitched sound and a burst
 * of particles. Start caches GameControl, Boarder and an optional BonusParticles emitter, adjusts
 * the inset for display type, and records the final size and position. Update hides the badge
 * outside play or a jump, triggers on multiplier changes, and steps the shrink through
 * UpdateScale.
 */
using System;
using UnityEngine;

public class JumpBonus : MonoBehaviour
{
	private GameControl 		gameControl;
	private Boarder				boarder;

	/// <summary>
	/// Multiplier already shown; it is reset to 0 whenever the badge hides so the same multiplier
	/// can trigger again on the next jump.
	/// </summary>
	private	int 				lastGrabMult;
	private float				targetWidth;
	private float				targetHeight;
	private	bool				changeScale;
	

	
	public	AudioClip			soundBonus;
	
	private ParticleEmitter		bonusParticles;
	private	float				baseEmission;
	
	
	
	private Vector2				origPos;
	
	public virtual void Awake (){
		useGUILayout = false;
	}

	// Use this for initialization
	public virtual void  Start (){
	
	
		GameObject go	= GameObject.Find("BonusParticles");
		if (go){
			bonusParticles				= go.particleEmitter;
			bonusParticles.emit			= false;
			baseEmission				= bonusParticles.maxEmission;
		}
	
		gameControl		= (GameControl)FindObjectOfType(typeof(GameControl));
		
		if (gameControl.retinaDisplay){
			Rect retinaInset	= guiTexture.pixelInset;
			retinaInset.width	= retinaInset.width * 2;
			retinaInset.height	= retinaInset.height * 2;
			retinaInset.x		= retinaInset.x * 2;
			retinaInset.y		= retinaInset.y * 2;
			guiTexture.pixelInset	= retinaInset;
		}			// adjust everything for retina display

		if (gameControl.android && !gameControl.pro){
			float		newScale 		= Screen.height / 320f;
			Rect androidInset = guiTexture.pixelInset;
			androidInset.y = androidInset.y - (55 * newScale);
			guiTexture.pixelInset = androidInset;
		}
		
		boarder			= (Boarder)FindObjectOfType(typeof(Boarder));

		lastGrabMult	= 0;
		
		targetWidth 	= guiTexture.pixelInset.width;
		targetHeight 	= guiTexture.pixelInset.height;
	
		origPos			= new Vector2(guiTexture.pixelInset.x, guiTexture.pixelInset.y);
		
	}
	
	// Update is called once per frame
	 public virtual void Update (){

		

		if (gameControl.status != 1 || boarder.jumpMessage == String.Empty || boarder.myAction == "wipeout"){
			guiTexture.enabled 			= false;
			
			if (bonusParticles)
				bonusParticles.emit = false;
			
			lastGrabMult	= 0;
		}
		else {
		

			if (boarder.myAirCount < 40 && boarder.myAction == "inair"){
				guiTexture.enabled 			= false;
				lastGrabMult	= 0;
			}
				
				
			if (changeScale){
			
				UpdateScale();

				
				// Stops once the width is within one pixel of the target, then snaps exactly to it
				// and re-runs UpdateScale to recentre the position.
				if ((guiTexture.pixelInset.width - targetWidth) < 1){
					changeScale			= false;
					
					if (bonusParticles)
						bonusParticles.emit = false;	// stop emitting		
				
					Rect finalInset = guiTexture.pixelInset;
					finalInset.width 	= targetWidth;
					finalInset.height 	= targetHeight;
					guiTexture.pixelInset = finalInset;

					UpdateScale();

				}
			}


	
			if (lastGrabMult != boarder.myGrabMult && boarder.jumpScore != 0 && boarder.myGrabMult > 1){
				guiTexture.enabled 			= true;
				
				// Multiplier 2 uses the first texture; a multiplier past the end of the array
				// keeps the previous texture.
				if ((boarder.myGrabMult-2) < gameControl.bonusTextures.Length)
					guiTexture.texture	= gameControl.bonusTextures[boarder.myGrabMult-2];
			

				Rect bigInset = guiTexture.pixelInset;
				bigInset.width 		= targetWidth * 5;
				bigInset.height 		= targetHeight * 5;
				guiTexture.pixelInset = bigInset;

				changeScale		= true;

				UpdateScale();
				
				// Pitch rises with the multiplier: 3 gives 0.8 + 0.6 = 1.4.
				gameControl.PlayAudioClipPitch(soundBonus, 0.25f, 0.8f + (boarder.myGrabMult/5f));
				
			
				if (bonusParticles){
				

					bonusParticles.emit 				= true;
					
					
					bonusParticles.minEmission 			= (!gameControl.jumpCamOff) ? baseEmission * 2 : baseEmission;
					
					bonusParticles.maxEmission 			= bonusParticles.minEmission;

						

				}
					


				lastGrabMult 						= boarder.myGrabMult;
		
			}

		}



		
	}
	
	
	public virtual void UpdateScale(){
		Rect inset = guiTexture.pixelInset;
		// Closes a quarter of the remaining gap on each call: a 250-pixel badge aiming at 50 goes
		// to 200, then 162.5. The full excess width is taken from x and half the excess height
		// from y, so the right edge and the vertical centre stay fixed while it shrinks.
		inset.width 		+= (targetWidth-inset.width)/4;
		inset.height 		+= (targetHeight-inset.height)/4;
	
		inset.x 			= origPos.x - (inset.width-targetWidth);
		inset.y 			= origPos.y - (inset.height-targetHeight)/2;
		guiTexture.pixelInset = inset;
	}
}

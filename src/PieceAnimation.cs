/*
 * Plays a hop on a piece when input starts, and for animal pieces a looping scale pulse.
 * inputStart moves the object to fallPos, then LeanTween completion callbacks chain the steps: up
 * 1, pause, down 1, up 0.5, down 0.5, each taking 0.15 s. inJump blocks a new hop until the chain
 * reaches endJump. init must run before input so that fallPos and sound are set.
 */
using UnityEngine;

public class PieceAnimation : MonoBehaviour {

	bool animal;
	bool inJump;
	float size;

	string sound;

	Vector3 fallPos;
	Vector3 defaultScale;

	void Start(){

		defaultScale = transform.localScale;
	}

	public void init(bool _animal, string _soundName, Vector3 _fallPos){

		animal = _animal;
		inJump = false;
		sound = _soundName;
		// Starts negative so the first breathe flips it to +0.05 and grows the piece first; each
		// later call flips the sign, alternating grow and shrink.
		size = -0.05f;
		fallPos = _fallPos;

		if(animal)
			breathe();
	}

	public void inputStart(){

		if(!inJump && !UI.pressUIElement){

			// Stops any running tween, including the breathe loop, before the position reset.
			LeanTween.cancel(gameObject);

			transform.position = fallPos;

			jump();

			if(sound != string.Empty)
				SoundFX.playSound(sound, "SFX");
			else
				SoundFX.playSound("pickUpPuzzleItem", "SFX");
		}
	}

	void jump(){

		LeanTween.moveY (gameObject, transform.position.y + 1, 0.15f).setEase(LeanTweenType.easeOutQuint).setOnComplete (fly);

		inJump = true;
	}

	void fly(){

		// Tweening to the current y acts as a 0.15 s pause at the top of the hop.
		LeanTween.moveY (gameObject, transform.position.y, 0.15f).setOnComplete (fall);
	}

	void fall(){
		
		LeanTween.moveY (gameObject, transform.position.y - 1, 0.15f).setEase(LeanTweenType.easeInQuint).setOnComplete (jump2);
	}

	void jump2(){

		if(sound == string.Empty)
			SoundFX.playSound("GenericAnimal", "SFX");
		
		LeanTween.moveY (gameObject, transform.position.y + 0.5f, 0.15f).setEase(LeanTweenType.easeOutQuint).setOnComplete (fall2);

		inJump = true;

		SoundFX.playSound(string.Empty, "SFX");
	}

	void fly2(){

		LeanTween.moveY (gameObject, transform.position.y, 0.15f).setOnComplete (fall2);
	}

	void fall2(){

		LeanTween.moveY (gameObject, transform.position.y - 0.5f, 0.15f).setEase(LeanTweenType.easeInQuint).setOnComplete (endJump);
	}

	void endJump(){
		
		inJump = false;

		if(animal){
			LeanTween.cancel(gameObject);
			// Returning to defaultScale first means breathing resumes from the rest size rather
			// than from wherever the pulse was interrupted.
			LeanTween.scale(gameObject, defaultScale, 0.6f).setOnComplete(breathe);
		}
	}

	void breathe(){

		size = -size;

		LeanTween.scale(gameObject, new Vector3(transform.localScale.x + size, transform.localScale.y + size, transform.localScale.z + size), 1.2f).setOnComplete(breathe);
	}


}

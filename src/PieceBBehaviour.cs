/*
 * Prepares a sprite piece hidden with a mask material, then pops it in or disables it. init must
 * run first because setInactive uses the cached renderer.
 */
using UnityEngine;

public class PieceBBehaviour : MonoBehaviour {

	public int activationIndex;

	public int newSortOrder;
	public int grabSortOrder;

	public string soundString;

	public bool animal;

	SpriteRenderer spriteRenderer;
	SpriteRenderer faceRenderer;

	public void init(){

		spriteRenderer = transform.GetComponent<SpriteRenderer>();

		gameObject.SetActive(false);

		spriteRenderer.material = Resources.Load("Materials/SpriteMaskMaterial") as Material;
	}

	public void setActive(){

		Vector3 restScale = transform.localScale;

		// For example, a scale of 1 drops to 0.3 and then eases back to 1.
		transform.localScale = transform.localScale * 0.3f;

		LeanTween.scale (gameObject, restScale, 0.18f).setEase (LeanTweenType.easeOutQuart);
	}

	public void setInactive(){

		spriteRenderer.enabled = false;

		if(GetComponent<BoxCollider2D>())
			GetComponent<BoxCollider2D>().enabled = false;
	}
}

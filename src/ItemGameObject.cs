/*
 * Shows an item sprite and an x-prefixed count, fitting the sprite inside its box.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemGameObject : MonoBehaviour {

	public Image imageItem;
	public Text textCount;
	
	public void Init(Sprite image, int count) {
		imageItem.sprite = image;
		textCount.text = "x" + count;
		
		
		// Scale sprite to fit the image size.
		float ratioX = imageItem.rectTransform.sizeDelta.x / image.rect.width;
		float ratioY = imageItem.rectTransform.sizeDelta.y / image.rect.height;
		// The smaller ratio wins: a 100x50 box and a 200x200 sprite give 0.5 and 0.25, so the
		// scale is 0.25 and the sprite shows at 50x50.
		float scale = ratioX < ratioY ? ratioX : ratioY;
		imageItem.rectTransform.localScale = new Vector3(scale, scale, 1);
		imageItem.rectTransform.sizeDelta = new Vector2(image.rect.width, image.rect.height);
	}
	
}

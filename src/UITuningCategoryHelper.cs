/*
 * Deletes a tuning category row and its word object, first moving the next row and its word to the
 * deleted row's y; Move changes only y.
 */
using UnityEngine;

public class UITuningCategoryHelper : MonoBehaviour {

	public GameObject word = null;
	public GameObject nextCategory = null;

	public void DeleteCategory() {
		if (nextCategory != null) {
			nextCategory.GetComponent<UITuningCategoryHelper>().Move(transform.position.y);
		}
		Destroy(word);
		Destroy(gameObject);
	}

	public void Move(float y) {
		word.transform.position = new Vector3(word.transform.position.x, y, word.transform.position.z);
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
	}
}

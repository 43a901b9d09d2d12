/*
 * Sets the attached scrollbar to value 1 when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollbarInit : MonoBehaviour {
	void Start () {
		GetComponent<Scrollbar>().value = 1f;
	}
}

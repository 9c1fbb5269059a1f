/*
 * Stores a sorting order and layer name; Update does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HSortingOrderModify : MonoBehaviour
{
	public int sortingOrder;
	public string layerName;

	void Update() {
	}
}

/*
 * Pins the category header's local x at 30 on every physics step, the same x the shop uses when it
 * places headers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiShopCategory : MonoBehaviour {
    public Text categoryText;

    private void FixedUpdate() {
        transform.localPosition = new Vector3(30f, transform.localPosition.y, transform.localPosition.z);
    }
}

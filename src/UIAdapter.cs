/*
 * Scales each direct child of the UI root by screen width over design width, for example 640 /
 * 1280 = 0.5. On screens narrower than 500 pixels it also multiplies by lowResFactor.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAdapter : MonoBehaviour {

    public float uiDesignWidth = 1280;
    public float lowResFactor = 1f;

	void Start () {

        RectTransform uiRoot = gameObject.GetComponent<RectTransform>();
        float factor = Screen.width / uiDesignWidth;

        if (Screen.width < 500)
        {
            factor *= lowResFactor;
        }

        foreach (RectTransform child in uiRoot)
        {
            Vector3 childScale = child.localScale;
            child.localScale = new Vector3(childScale.x * factor, childScale.y * factor, childScale.z * factor);
        }
	}
}

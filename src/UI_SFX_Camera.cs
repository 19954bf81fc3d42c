/*
 * Makes this camera orthographic with a size of one tenth of the first found canvas's height,
 * either at Start or from the Recalculate context menu.
 */
using UnityEngine;

public class UI_SFX_Camera : MonoBehaviour {

    Camera m_Camera;

	// Use this for initialization
	void Start () {
        CalculateOrthographicSize();
	}

    [ContextMenu("Recalculate")]
    public void CalculateOrthographicSize() {
        Canvas canvas = Object.FindObjectOfType<Canvas>();
        m_Camera = GetComponent<Camera>();
        m_Camera.orthographic = true;
        // For example, a canvas 1080 units high gives an orthographic size of 108.
        m_Camera.orthographicSize = canvas.GetComponent<RectTransform>().rect.height / 10;
    }

	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Stretches the object's Y scale to follow the screen's aspect ratio while keeping X unchanged,
 * working from the scale it had at start.
 */
using UnityEngine;

public class FixRatio : MonoBehaviour
{
    float originalRatio;
    float originalX;
    float originalY;

    // Use this for initialization
	void Start() {
        // The starting scale is captured once, so later resizes always work from the authored
        // values rather than the current ones.
        originalRatio = transform.localScale.y / transform.localScale.x;
        originalX = transform.localScale.x;
        originalY = transform.localScale.y;	
	}

	int frameCount =0;
    // Update is called once per frame
    void Update()
    {
        if (frameCount % 5 == 0)
        {
            float ratio = (float)Screen.width / Screen.height;

            // This simplifies to originalX times the aspect ratio; for example, originalX 0.5 on a
            // 1920x1080 screen gives 0.5 * 1.778 = 0.889.
            float newY =(originalY / originalRatio) * ratio;

            transform.localScale = new Vector3(transform.localScale.x, newY, 1);
        }
    }
}

using UnityEngine;

// Scales its transform to the screen's aspect against the design size; repeated calls start from the original scale.
public class AutoAjustSize : MonoBehaviour
{
    public Vector2 designSize = new Vector2(800, 480);

    Vector3 originScale;
    bool hasOrigin;

    public void AjustSize()
    {
        if (!hasOrigin) originScale = transform.localScale;
        hasOrigin = true;
        float factor = Screen.height > 0 ? ((float)Screen.width / Screen.height) / (designSize.x / designSize.y) : 1f;
        transform.localScale = new Vector3(originScale.x * factor, originScale.y * factor, originScale.z);
    }
}

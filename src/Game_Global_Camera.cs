/*
 * Fits the camera viewport to a 9:16 shape once in Awake. It narrows and centers the viewport,
 * unless the screen already matches within 0.01.
 */
using UnityEngine;

public class Game_Global_Camera : MonoBehaviour {

    void Awake()
    {

        Camera _camera = GetComponent<Camera>();
        float width = _camera.pixelWidth;
        float height = _camera.pixelHeight;
        float tagetRection = 9.0f / 16.0f;
        float ratio = width / height;
        if (Mathf.Abs(tagetRection - ratio) < 0.01f)
        {
            Debug.Log("No need to resize screen");
            return;
        }
        else
        {
            // For example, at 1920x1080 the width is 0.5625 / 1.778 ≈ 0.316, and x is about 0.342.
            float taregetWidth =  tagetRection / ratio;
            Rect rect = _camera.rect;

            rect.width = taregetWidth;
            rect.height = 1.0f;
            rect.x = (1 - taregetWidth) / 2;
            rect.y = 0;
            _camera.rect = rect;
        }
    }
}

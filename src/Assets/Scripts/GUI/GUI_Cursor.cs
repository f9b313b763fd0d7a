/*
 * At start, replaces the system cursor with cursorTexture, whose click point sits 16 pixels right
 * and down from the top-left corner.
 */
using UnityEngine;

public class GUI_Cursor : MonoBehaviour {

    public Texture2D cursorTexture;
    CursorMode cursorMode = CursorMode.Auto;
    Vector2 hotSpot = new Vector2(16, 16);

    int sizeX = 36;
    int sizeY = 36;

    void Start () {

        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);

    }
}

using UnityEngine;

/// <summary>
/// The steering wheel at the bottom left. A finger that begins on it sets PlayerCar_Script.xAxis
/// from -1 (left edge) to 1 (right edge) while it stays down, and 0 when it lifts.
/// PlayerCar_Script enables it only in play.
/// </summary>
[System.Serializable]
public class tuchsteering : MonoBehaviour
{
    public Texture2D steeringTexture;
    public Rect wheelRect;
    public int fingerId = -1;

    public virtual void Start()
    {
        steeringTexture = (Texture2D)Resources.Load("steering");
        // Sized like the horn and indicator buttons, in fractions of the screen width.
        float size = Screen.width * 0.2f;
        wheelRect = new Rect(Screen.width * 0.02f, Screen.height - size - Screen.width * 0.02f, size, size);
    }

    public virtual void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            Vector2 position = new Vector2(touch.position.x, Screen.height - touch.position.y);
            if (touch.phase == TouchPhase.Began && wheelRect.Contains(position))
            {
                fingerId = touch.fingerId;
            }
            if (touch.fingerId != fingerId)
            {
                continue;
            }
            if (touch.phase == TouchPhase.Ended)
            {
                fingerId = -1;
                PlayerCar_Script.xAxis = 0;
            }
            else
            {
                PlayerCar_Script.xAxis = Mathf.Clamp((position.x - wheelRect.x) / (wheelRect.width / 2) - 1, -1, 1);
            }
        }
    }

    public virtual void OnGUI()
    {
        GUI.DrawTexture(wheelRect, steeringTexture);
    }
}

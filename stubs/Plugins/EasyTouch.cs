// Stand-in for the EasyTouch plugin (outside code): its gesture events. The host raises one by calling
// the event with a Gesture, as EasyTouch does when it recognises a touch.
using System.Reflection;
using UnityEngine;

public class Gesture
{
    public int fingerIndex;
    public int touchCount;
    public Vector2 position;
    public Vector2 deltaPosition;
    public GameObject pickObject;
}

public class EasyTouch : MonoBehaviour
{
    public delegate void GestureHandler(Gesture gesture);

    public static GestureHandler On_Cancel, On_Cancel2Fingers, On_TouchStart, On_TouchDown, On_TouchUp,
        On_SimpleTap, On_DoubleTap, On_LongTapStart, On_LongTap, On_LongTapEnd, On_DragStart, On_Drag,
        On_DragEnd, On_SwipeStart, On_Swipe, On_SwipeEnd, On_TouchStart2Fingers, On_TouchDown2Fingers,
        On_TouchUp2Fingers, On_SimpleTap2Fingers, On_DoubleTap2Fingers, On_LongTapStart2Fingers,
        On_LongTap2Fingers, On_LongTapEnd2Fingers, On_Twist, On_TwistEnd, On_PinchIn, On_PinchOut,
        On_PinchEnd, On_DragStart2Fingers, On_Drag2Fingers, On_DragEnd2Fingers, On_SwipeStart2Fingers,
        On_Swipe2Fingers, On_SwipeEnd2Fingers;

    // Removes every handler of every gesture.
    public static void ClearEasyTouchHandler()
    {
        foreach (FieldInfo f in typeof(EasyTouch).GetFields(BindingFlags.Public | BindingFlags.Static))
            if (f.FieldType == typeof(GestureHandler)) f.SetValue(null, null);
    }
}

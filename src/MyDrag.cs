using UnityEngine;
using System.Collections.Generic;

public class MyDrag : MonoBehaviour
{

    /// <summary>
    /// Current drag event. Set inside the delegates.
    /// </summary>

    static public MyDrag current = null;
    static public Vector2 vec2;
    /// <summary>
    /// Delegate triggered when the drag event happens.
    /// </summary>

    public List<EventDelegate> onDrag = new List<EventDelegate>();

    void Start()
    {

    }

    void Update()
    {

    }
    /// <summary>
    /// This is the NGUI drag callback. Listeners read the delta from vec2 and the sender from
    /// current, and both are valid only during Execute. While current is set, drags raised from
    /// inside a listener are ignored.
    /// </summary>
    void OnDrag(Vector2 dt)
    {
        if (current == null && NGUITools.GetActive(gameObject))
        {
            vec2 = dt;
            current = this;

            EventDelegate.Execute(onDrag);
            // current is cleared afterwards so that the next drag event can be handled.
            current = null;
        }
    }
}

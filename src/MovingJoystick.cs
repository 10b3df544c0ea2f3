/*
 * A plain data holder that pairs a joystick name with two 2D vectors and has no behavior.
 */
using UnityEngine;

public class MovingJoystick
{
	public string joystickName;
	public Vector2 joystickAxis;
	public Vector2 joystickValue;
}

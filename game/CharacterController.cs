/// <summary>
/// Names stages of a touch-driven control flow, and an X, Y or Z axis.
/// </summary>
public enum ControlState
{
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}

public enum ConstraintAxis
{
	X,Y,Z
}

/// <summary>
/// Names the four directions a drag can take: up, down, left, right.
/// </summary>
public enum DraggedDirection { Up, Down, Left, Right }

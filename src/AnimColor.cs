/// <summary>
/// Names the two colour values, Black and White, used by the game.
/// </summary>
public enum AnimColor { Black, White }

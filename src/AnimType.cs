/// <summary>
/// Lists the five animal kinds: Panda, Tiger, Elephant, Monkey and Rhino.
/// </summary>
public enum AnimType { Panda, Tiger, Elephant, Monkey, Rhino }

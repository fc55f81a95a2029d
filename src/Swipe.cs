/// <summary>
/// Swipe directions, with None first, so it is the default value zero.
/// </summary>
public enum Swipe {None, Up, Down, Left, Right};

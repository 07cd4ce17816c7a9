/// <summary>
/// Options for orientation, end-point handling and wrap behaviour; only enums here.
/// </summary>
public enum eOrientationMode
{
    NODE,
    TANGENT
}
public enum eEndPointsMode
{
    AUTO,
    AUTOCLOSED,
    EXPLICIT
}
public enum eWrapMode
{
    ONCE,
    LOOP
}

/// <summary>
/// Groups nineteen GUITexture references into one serializable record with no behaviour of its own.
/// The System.Serializable attribute lets Unity save these public fields and show them in the
/// Inspector when an instance is a field of a serialized component.
/// </summary>
[System.Serializable]
public class GUIScreens
{
    /// <summary>
    /// This field sits apart from the numbered GUIScreen series.
    /// </summary>
    public UnityEngine.GUITexture GUIScreenSale;

    public UnityEngine.GUITexture GUIScreen;
    public UnityEngine.GUITexture GUIScreen2;
    public UnityEngine.GUITexture GUIScreen3;
    public UnityEngine.GUITexture GUIScreen4;
    public UnityEngine.GUITexture GUIScreen5;
    public UnityEngine.GUITexture GUIScreen6;
    public UnityEngine.GUITexture GUIScreen7;
    public UnityEngine.GUITexture GUIScreen8;

    public UnityEngine.GUITexture GUIScreen9;
    public UnityEngine.GUITexture GUIScreen10;
    public UnityEngine.GUITexture GUIScreen11;
    public UnityEngine.GUITexture GUIScreen12;
    public UnityEngine.GUITexture GUIScreen13;
    public UnityEngine.GUITexture GUIScreen14;
    public UnityEngine.GUITexture GUIScreen15;
    public UnityEngine.GUITexture GUIScreen16;
    public UnityEngine.GUITexture GUIScreen17;
    public UnityEngine.GUITexture GUIScreen18;
}

/// <summary>
/// A global sound switch, on until code sets it false.
/// </summary>
public static class UserSettings {

    public static bool SoundEnabled = true;
}

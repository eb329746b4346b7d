/// <summary>
/// The pet store's loading state: set when the store is built, cleared when it is left.
/// </summary>
public static class StoreMiimoControl
{
    public static bool onCharge;

    public static void Initialize()
    {
        onCharge = true;
    }
}

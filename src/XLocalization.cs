/// <summary>
/// The keys are the English texts, and English is the one language that ships.
/// </summary>
public static class XLocalization
{
    public static string Get(string key)
    {
        return key;
    }
}

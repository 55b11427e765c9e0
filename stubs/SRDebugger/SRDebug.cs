// Stand-in for SRDebugger's SRDebug entry point and its options-changed delegate: no debug panel headless.
public delegate void SROptionsPropertyChanged(object sender, string propertyName);

public static class SRDebug
{
    public static void Init()
    {
    }
}

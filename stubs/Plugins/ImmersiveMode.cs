// Stand-in for the ImmersiveMode Android plugin: does nothing.
public static class ImmersiveMode
{
    public static void AddCurrentActivity() { }
}

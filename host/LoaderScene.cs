/// <summary>Scene 0: the intro animation and the loading bar.</summary>
public static class LoaderScene
{
    public static void Build()
    {
        global::Build.Music();
    }
}

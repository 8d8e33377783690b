/// <summary>Scene 1, selection. (Being written.)</summary>
public static class SelectionSceneBuilder
{
    public static void Build() { SceneKit.MainCamera(); }
}

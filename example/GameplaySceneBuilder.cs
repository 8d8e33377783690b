/// <summary>Scene 2, gameplay. (Being written.)</summary>
public static class GameplaySceneBuilder
{
    public static void Build() { SceneKit.MainCamera(); }
}

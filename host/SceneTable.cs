/*
 * Register pairs each scene index from 0 to 6 with the Build method of one scene class through
 * Engine.RegisterScene, and each index is given once.
 */
using UnityEngine;

/// <summary>Unity's build settings: one builder per scene index.</summary>
public static class SceneTable
{
    public static void Register()
    {
        Engine.RegisterScene(0, LoaderScene.Build);
        Engine.RegisterScene(1, RoomScene.Build);
        Engine.RegisterScene(2, JumperScene.Build);
        Engine.RegisterScene(3, ColoringScene.Build);
        Engine.RegisterScene(4, BasketballScene.Build);
        Engine.RegisterScene(5, PostcardScene.Build);
        Engine.RegisterScene(6, HillScene.Build);
    }
}

/// <summary>Scene 1: the menu and the room.</summary>
public static partial class RoomScene
{
    public static void Build()
    {
    }
}

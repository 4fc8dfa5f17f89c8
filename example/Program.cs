using System;

// The host: plays Unity's part for one scene a run.
public static class Program
{
    public static void Main(string[] args)
    {
        var scene = args.Length > 0 ? args[0] : "story";
        switch (scene)
        {
            case "kits": KitsScene.Run(); break;
            case "editor": EditorScene.Run(); break;
            default:
                StoryMenu.Run(); StoryParts.Menu(); StorySpine.Room();
                StoryGameplay.Run(); StoryParts.Gameplay();
                break;
        }
    }
}

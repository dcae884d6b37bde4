using System.Collections.Generic;

public class GameConfig
{
    /// <summary>
    /// Training types by their server type id. One-eye: TOP_DOWN, LEFT_RIGHT, NumbersLand, VEP, VEP2; red-blue:
    /// GYRATION, Fuse; both eyes: MAZE. Minesweeping is not on the home ring.
    /// </summary>
    public enum TrainType : uint
    {
        TOP_DOWN = 1,
        LEFT_RIGHT = 2,
        GYRATION = 3,
        Fuse = 4,
        MAZE = 5,
        NumbersLand = 22,
        VEP = 23,
        VEP2 = 24,
        Minesweeping = 25,
    }

    private static readonly Dictionary<uint, string> gameNames = new Dictionary<uint, string>()
    {
        { (uint)TrainType.TOP_DOWN, "斗鸡" },
        { (uint)TrainType.LEFT_RIGHT, "看字找朋友" },
        { (uint)TrainType.GYRATION, "抑制" },
        { (uint)TrainType.Fuse, "融像" },
        { (uint)TrainType.MAZE, "迷宫" },
        { (uint)TrainType.NumbersLand, "数字王国" },
        { (uint)TrainType.VEP, "视觉刺激" },
        { (uint)TrainType.VEP2, "视觉刺激二" },
        { (uint)TrainType.Minesweeping, "扫雷" },
    };

    /// <summary>
    /// The training type's name, as the server's train list writes it (typename); "" for an unknown type.
    /// </summary>
    public static string GetGameNameByGameType(uint gameType)
    {
        string name;
        return gameNames.TryGetValue(gameType, out name) ? name : "";
    }
}

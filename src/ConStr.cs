/// <summary>
/// Holds shared string constants; EMPTYSCENE names the empty scene.
/// </summary>
public class ConStr
{

    //空场景
    public const string EMPTYSCENE = "ScenesCut";
}
